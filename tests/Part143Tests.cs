using System.Data.SqlClient;
using Xunit;

// 143_part: SMSAPI.aspx, the referral API: files the referee's number as a lead of process "Vodafone Prepaid"
// (its fixed process and campaign) with the other query fields, and maps it to the campaign.
public class Part143Tests
{
    // The API's process, made on the process master, with a custMobile master field; and its campaign.
    static int Process()
    {
        var pid = Site.Scalar("SELECT Pid FROM Process WHERE Process_Name = 'Vodafone Prepaid'");
        if (pid != null) return Convert.ToInt32(pid);
        int id = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "Vodafone Prepaid");
        Site.Query($"ALTER TABLE Process_{id}_Master ADD custMobile varchar(16), Customer_No varchar(16)");
        Site.Query("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('Vodafone Prepaid', @p, 1)", new SqlParameter("@p", id));
        return id;
    }

    [Fact]
    public void AReferralBecomesALeadOfTheCampaign()
    {
        int pid = Process();
        var site = new Site();
        string refree = "98" + Random.Shared.Next(10000000, 99999999);
        site.Get($"SMSAPI.aspx?refreeMobile={refree}&custMobile=9811100000&Customer_Name=Ravi");
        Assert.Equal("Success", site.Html);
        var lead = Site.Query($"SELECT Master_Id, Customer_Name, custMobile, SAN_FileName FROM Process_{pid}_Master WHERE Phone_No = @p", new SqlParameter("@p", refree)).Rows[0];
        Assert.Equal("Ravi", lead["Customer_Name"]);
        Assert.Equal("External Interface", lead["SAN_FileName"]);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM Campaign_{pid}_Mapping M JOIN Campaign_Master C ON C.Campaign_Id = M.Campaign_Id WHERE C.Campaign_Name = 'Vodafone Prepaid' AND M.Customer_Id = @id", new SqlParameter("@id", lead["Master_Id"]))));

        site.Get("SMSAPI.aspx?refreeMobile=98a&custMobile=9811100000");
        Assert.Equal("Invalid refree Mobile.", site.Html);
    }
}
