using Xunit;

// 547_part: melvariosSettings.aspx (melvariosSettings), the lead-sharing settings: saving stores them in
// Canon_MelvaRio_Settings (the one settings row) and the page shows them again.
public class Part547Tests
{
    [Fact]
    public void SavingStoresTheSettings()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "Brokers" + Guid.NewGuid().ToString("N").Substring(0, 8);
        site.Get("melvariosSettings.aspx");
        site.PostBack(new() { ["Broker_Records"] = "7", ["Broker_Table_Name"] = name, ["Developer_Records"] = "3", ["Developer_Table_Name"] = "Developers",
            ["Max_Developer_Records"] = "5", ["Locality_Table_Name"] = "Localities", ["Montly_Target_Per"] = "20", ["Process_Table_Name"] = "Leads",
            ["Leads_Per_Day"] = "9", ["Budget_Per"] = "10", ["btnSubmit"] = "Submit" });
        Assert.Contains("Settings updated successfully!!", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Canon_MelvaRio_Settings WHERE Broker_Table_Name = @n AND Broker_Records = 7", new System.Data.SqlClient.SqlParameter("@n", name))));
        site.Get("melvariosSettings.aspx");
        Assert.Contains("value=\"" + name + "\"", site.Html);
    }

    // With no settings row yet, saving inserts the one row with the budget percentage too.
    [Fact]
    public void TheFirstSaveStoresTheBudgetPercentage()
    {
        var site = Part043Tests.SignedInAdmin();
        var name = "Brokers" + Guid.NewGuid().ToString("N").Substring(0, 8);
        Site.Query("DELETE FROM Canon_MelvaRio_Settings");
        site.Get("melvariosSettings.aspx");
        site.PostBack(new() { ["Broker_Records"] = "7", ["Broker_Table_Name"] = name, ["Developer_Records"] = "3", ["Developer_Table_Name"] = "Developers",
            ["Max_Developer_Records"] = "5", ["Locality_Table_Name"] = "Localities", ["Montly_Target_Per"] = "20", ["Process_Table_Name"] = "Leads",
            ["Leads_Per_Day"] = "9", ["Budget_Per"] = "15", ["btnSubmit"] = "Submit" });
        Assert.Contains("Settings updated successfully!!", site.Html);
        Assert.Equal("15", Convert.ToString(Site.Scalar("SELECT Budget_Per FROM Canon_MelvaRio_Settings WHERE Broker_Table_Name = @n", new System.Data.SqlClient.SqlParameter("@n", name))));
    }
}
