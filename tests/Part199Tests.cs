using System.Data.SqlClient;
using Xunit;

// 199_part and 545_part: CallTransferLanromex.aspx, the Lanromex customer's call page. Its dealer search (process
// 164's dealers by the customer's pin code) and model search (a model's stock, its process's master, by state, city and
// colour) run on the page's post-backs; the rest needs the agent's process, behind the agent sign-in.
public class Part199Tests
{
    [Fact]
    public void DealerSearchListsTheDealersOfThePinCode()
    {
        Part114Tests.DealerTable();
        var pin = Random.Shared.Next(100000, 999999).ToString();
        var code = Random.Shared.Next(10000, 99999);
        Site.Query("INSERT INTO Process_164_Master (Panda_Code_Sales, Dealer_Name, City, State, LMC_Contact_Name, Customer_Pincode) VALUES (@c1, 'Pin Motors A', 'C199', 'S199', 'Ravi', @p), (@c2, 'Pin Motors B', 'C199', 'S199', 'Sita', @p), (@c3, 'Far Motors', 'C199', 'S199', 'Ram', '1')",
            new SqlParameter("@c1", code.ToString()), new SqlParameter("@c2", (code + 1).ToString()), new SqlParameter("@c3", (code + 2).ToString()), new SqlParameter("@p", pin));
        var site = Part043Tests.SignedInAdmin();
        site.Get("CallTransferLanromex.aspx");
        site.PostBack(new() { ["txtDealerSearchPinCode"] = pin }, "txtDealerSearchPinCode");
        Site.Query("DELETE FROM Process_164_Master WHERE State = 'S199'");
        Assert.Contains("<td>Pin Motors A</td>", site.Html);
        Assert.Contains("<td>Pin Motors B</td>", site.Html);
        Assert.Contains("title=\"" + code + "\"", site.Html);
        Assert.DoesNotContain("Far Motors", site.Html);
    }

    [Fact]
    public void DealerSearchListsDealersWhoseCodesHaveLetters()
    {
        Part114Tests.DealerTable();
        var pin = Random.Shared.Next(100000, 999999).ToString();
        var code = "PC" + Random.Shared.Next(10000, 99999);
        Site.Query("INSERT INTO Process_164_Master (Panda_Code_Sales, Dealer_Name, City, State, Customer_Pincode) VALUES (@c, 'Letter Motors', 'C199L', 'S199L', @p)",
            new SqlParameter("@c", code), new SqlParameter("@p", pin));
        var site = Part043Tests.SignedInAdmin();
        site.Get("CallTransferLanromex.aspx");
        site.PostBack(new() { ["txtDealerSearchPinCode"] = pin }, "txtDealerSearchPinCode");
        Site.Query("DELETE FROM Process_164_Master WHERE State = 'S199L'");
        Assert.Contains("<td>Letter Motors</td>", site.Html);
        Assert.Contains("title=\"" + code + "\"", site.Html);
    }

    [Fact]
    public void ModelSearchListsTheModelsStockInTheStateAndCity()
    {
        var name = "F" + Guid.NewGuid().ToString("N")[..10];
        int pid = Part074Tests.CreateProcess(Part043Tests.SignedInAdmin(), name);
        Site.Query($"ALTER TABLE Process_{pid}_Master ADD State varchar(50), City varchar(50), Color varchar(50), Variant varchar(50)");
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name, State, City, Color, Variant) VALUES ('1', 'Stock Pune Red', 'MH', 'Pune', 'Red', 'Trend'), ('2', 'Stock Pune Blue', 'MH', 'Pune', 'Blue', 'Trend'), ('3', 'Stock Agra Red', 'UP', 'Agra', 'Red', 'Trend')");
        var site = Part043Tests.SignedInAdmin();
        site.Get("CallTransferLanromex.aspx");
        site.PostBack(new() { ["ddlModelSearchModelMaster"] = pid.ToString() }, "ddlModelSearchModelMaster");
        Assert.Contains("<option value=\"UP\">UP</option>", site.Html);
        Assert.Contains("<option value=\"Blue\">Blue</option>", site.Html);
        site.PostBack(new() { ["ddlModelSearchModelMaster"] = pid.ToString(), ["ddlModelSearchState"] = "MH" }, "ddlModelSearchState");
        site.PostBack(new() { ["ddlModelSearchModelMaster"] = pid.ToString(), ["ddlModelSearchState"] = "MH", ["ddlModelSearchCity"] = "Pune" }, "ddlModelSearchCity");
        Assert.Contains("<td>Stock Pune Red</td>", site.Html);
        Assert.Contains("<td>Stock Pune Blue</td>", site.Html);
        Assert.DoesNotContain("Stock Agra Red", site.Html);
        site.PostBack(new() { ["ddlModelSearchModelMaster"] = pid.ToString(), ["ddlModelSearchState"] = "MH", ["ddlModelSearchCity"] = "Pune", ["ddlModelSearchColorMaster"] = "Red" }, "ddlModelSearchColorMaster");
        Assert.Contains("<td>Stock Pune Red</td>", site.Html);
        Assert.DoesNotContain("Stock Pune Blue", site.Html);
    }
}
