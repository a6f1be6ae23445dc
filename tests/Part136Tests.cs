using System.Data.SqlClient;
using Xunit;

// Escort/ATLEnquiryCapturingForm.aspx: an agent's enquiry form; a customer number is taken once only.
public class Part136Tests
{
    [Fact]
    public void AWrongOrTakenCustomerNumberIsRefused()
    {
        var taken = "9" + DateTime.Now.ToString("HHmmssfff");
        Site.Query("INSERT INTO ATL_EnquiryCapturing_Form (Cust_Name, Cust_No) VALUES ('Ravi', @n)", new SqlParameter("@n", taken));
        var site = new Site();
        site.Get("Escort/ATLEnquiryCapturingForm.aspx");
        Assert.Contains("Master_Id not found", site.Html);

        site.PostBack(new() { ["txtcustname"] = "Ravi", ["txtcustno"] = "12345", ["btnsave"] = "Save" });
        Assert.Contains("Invalid Mobile No.", site.Html);
        site.PostBack(new() { ["txtcustname"] = "Ravi", ["txtcustno"] = taken, ["btnsave"] = "Save" });
        Assert.Contains("Customer No already exists !!", site.Html);
    }
}
