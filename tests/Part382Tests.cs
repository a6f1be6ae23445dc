using System.Data.SqlClient;
using Xunit;

// SoldaTo/ApiFieldMappign.aspx: which process field each of the lead API's 12 fields fills, saved per process.
public class Part382Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site Mapping(out int pid, params string[] fields)
    {
        var site = Part043Tests.SignedInAdmin();
        pid = Convert.ToInt32(Site.Scalar("SELECT Pid FROM Process WHERE Process_Name = 'Process1'"));
        site.Get("SoldaTo/ApiFieldMappign.aspx");
        site.PostBack(new() { [P + "ddlProcess"] = pid.ToString() }, P + "ddlProcess");
        var form = new Dictionary<string, string> { [P + "ddlProcess"] = pid.ToString(), [P + "btnsave.x"] = "2", [P + "btnsave.y"] = "2" };
        for (int i = 0; i < 12; i++)
            form[P + $"gvApiMappign$ctl{i + 2:00}$ddlProcessFields"] = i < fields.Length ? fields[i] : "--Select--";
        site.PostBack(form);
        return site;
    }

    [Fact]
    public void MappingIsSaved()
    {
        var site = Mapping(out int pid, "Phone_No");
        Assert.Contains("Data saved", site.Html);
        var rows = Site.Query("SELECT API_Field, Process_Field FROM SoldaTo_API_Mapping WHERE PID = @p ORDER BY Id", new SqlParameter("@p", pid)).Rows;
        Assert.Equal(12, rows.Count);
        Assert.Equal("AppId", rows[0]["API_Field"]);
        Assert.Equal("Phone_No", rows[0]["Process_Field"]);
    }

    [Fact]
    public void AFieldChosenTwiceIsRefused()
    {
        var site = Mapping(out _, "Phone_No", "Phone_No");
        Assert.Contains("Field Phone_No already exist at row no 1", site.Html);
    }
}
