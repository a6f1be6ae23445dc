using Xunit;

// ManageDealerAPI.aspx: the dealers' API master.
public class Part014Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static Site Save(string leadPercent)
    {
        Part011Tests.Process1Tables();
        var site = Part011Tests.Admin();
        site.Get("ManageDealerAPI.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [C + "Dealer_Name"] = "Sample Dealer", [C + "Lead_Percent"] = leadPercent, [C + "Dealer_API"] = "http://127.0.0.1/lead", [C + "IsActive"] = "on", [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void DealerIsSavedAndAZeroLeadShareRefused()
    {
        Site.Query("DELETE FROM Pointers_Dealer_API_Master");
        Assert.Contains("Lead Precent should be greater tha zero.", Save("0").Html);
        Assert.Contains("Record saved sucessfully!!", Save("10").Html);
        var row = Site.Query("SELECT Dealer_Name, Lead_Percent, IsActive FROM Pointers_Dealer_API_Master").Rows;
        Assert.Single(row);
        Assert.Equal("Sample Dealer", row[0]["Dealer_Name"]);
        Assert.Equal(10, Convert.ToInt32(row[0]["Lead_Percent"]));
    }
}
