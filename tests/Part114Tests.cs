using System.Data.SqlClient;
using Xunit;

// DealerSearchLanromex.aspx: lists the dealers of a state and city (process 164's master) and stores the customer's request.
public class Part114Tests
{
    // Process 164's master, the dealers (the Lanromex call page, 199_part, reads its contacts and customer pin codes too), made anew.
    internal static void DealerTable() => Site.Table("Process_164_Master", "Master_Id int IDENTITY(1,1) NOT NULL, Panda_Code_Sales varchar(30), Dealer_Name varchar(100), Address_1 varchar(100), "
        + "Address_2 varchar(100), City varchar(50), State varchar(50), Pincode varchar(10), Dealer_Principals_Name varchar(100), Dealer_Principal_Mob_No varchar(16), "
        + "Cat_Code varchar(10), LMC_Contact_Name varchar(50), LMC_Contact_Mobile varchar(16), LMC_Contact_eMail varchar(50), Customer_Pincode varchar(10)");

    [Fact]
    public void ChosenDealerIsRequested()
    {
        DealerTable();
        Site.Query("INSERT INTO Process_164_Master (Panda_Code_Sales, Dealer_Name, City, State) VALUES ('P1', 'Star Motors', 'Pune', 'MH')");
        var dealer = Convert.ToInt32(Site.Scalar("SELECT Master_Id FROM Process_164_Master WHERE Dealer_Name = 'Star Motors'"));
        var customer = new Random().Next(1000, 99999);
        var site = new Site();
        site.Get("DealerSearchLanromex.aspx?Master_Id=" + customer);
        site.PostBack(new() { ["ddlStateMaster"] = "MH" }, "ddlStateMaster");
        site.PostBack(new() { ["ddlStateMaster"] = "MH", ["ddlCityMaster"] = "Pune" }, "ddlCityMaster");
        Assert.Contains("Star Motors", site.Html);
        site.PostBack(new() { ["ddlStateMaster"] = "MH", ["ddlCityMaster"] = "Pune", ["gvData$ctl02$CheckBox2"] = "on", ["btnSubmit"] = "Submit" });
        Assert.Contains("Details submited successfully!!", site.Html);
        Assert.Equal(dealer, Convert.ToInt32(Site.Scalar("SELECT Dealer_Id FROM Dealer_Request WHERE Customer_Id = @c", new SqlParameter("@c", customer))));
    }
}
