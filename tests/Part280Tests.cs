using System.Data.SqlClient;
using Xunit;

// ModelSearchLanromex.aspx: a model (its process) chosen, then state and city: lists the dealers stocking it.
public class Part280Tests
{
    [Fact]
    public void ChoosingModelStateAndCityListsTheDealers()
    {
        var name = "M" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), name);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD State varchar(50), City varchar(50), Color varchar(50)");
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name, State, City, Color) VALUES ('1', 'Dealer Pune', 'MH', 'Pune', 'Red'), ('2', 'Dealer Agra', 'UP', 'Agra', 'Red')");
        var site = new Site();
        site.Get("ModelSearchLanromex.aspx?Master_Id=7");
        Assert.Contains($"<option value=\"{pid}\">{name}</option>", site.Html);
        site.PostBack(new() { ["ddlModelMaster"] = pid.ToString() }, "ddlModelMaster");
        Assert.Contains("<option value=\"UP\">UP</option>", site.Html);
        site.PostBack(new() { ["ddlModelMaster"] = pid.ToString(), ["ddlStateMaster"] = "MH" }, "ddlStateMaster");
        site.PostBack(new() { ["ddlModelMaster"] = pid.ToString(), ["ddlStateMaster"] = "MH", ["ddlCityMaster"] = "Pune", ["ddlColorMaster"] = "Red" }, "ddlCityMaster");
        Assert.Contains("<td>Dealer Pune</td>", site.Html);
        Assert.DoesNotContain("Dealer Agra", site.Html);
    }
}
