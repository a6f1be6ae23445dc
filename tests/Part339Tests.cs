using System.Data.SqlClient;
using Xunit;

// 339_part: ellezatypemaster.aspx, the card type master (add per process; a card type already in the process refused).
public class Part339Tests
{
    const string C = "ctl00$ContentPlaceHolder1$", T = C + "TabContainer1$TabPanel1$";

    static string Add(int pid, string type)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("ellezatypemaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "1", [C + "imgBtnAdd.y"] = "1" });
        return site.PostBack(new() { [T + "ddlProcessName"] = pid.ToString(), [T + "txtCard_Type"] = type, [T + "txtAnnual_Fee"] = "499",
            [T + "txtRecording_File_Name"] = "gold.wav", [C + "imgBtnSave.x"] = "1", [C + "imgBtnSave.y"] = "1" });
    }

    [Fact]
    public void AddsACardTypeAndRefusesItTwice()
    {
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), "Card" + Guid.NewGuid().ToString("N")[..6]);
        var type = "Gold" + Guid.NewGuid().ToString("N")[..6];
        Assert.Contains("Record saved sucessfully!!", Add(pid, type));
        var row = Site.Query("SELECT pid, annual_fee, rec_name FROM fensanor_card_type_master WHERE card_type = @t", new SqlParameter("@t", type)).Rows[0];
        Assert.Equal(pid, Convert.ToInt32(row["pid"]));
        Assert.Equal("gold.wav", row["rec_name"]);
        Assert.Contains("card_type No already Exists", Add(pid, type));
    }
}
