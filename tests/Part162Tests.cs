using System.Data.SqlClient;
using Xunit;

// Admin/AddressBook.aspx: contacts with their phone numbers.
public class Part162Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";
    const string T = C + "TabContainer1$TabPanel1$";

    static Site Add(string name, string phone1, string phone2)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/AddressBook.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new(), T + "LinkButtonAddLink");
        site.PostBack(new() { [T + "Contact_Pers"] = name, [T + "City"] = "Pune", [T + "gvPhone_No$ctl02$Phone_No"] = phone1, [T + "gvPhone_No$ctl03$Phone_No"] = phone2, [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void ContactIsSavedWithItsPhonesAndARepeatedPhoneRefused()
    {
        var name = "Ravi" + Guid.NewGuid().ToString("N")[..6];
        Assert.Contains("Phone No alredy Exist 9822000001", Add(name, "9822000001", "9822000001").Html);
        Assert.Contains("Record saved sucessfully!!", Add(name, "9822000001", "9822000002").Html);
        var phones = Site.Query("SELECT d.Phone_No FROM Address_Book_Detail d JOIN Address_Book_Master m ON m.Ad_Id = d.Ad_Id WHERE m.Contact_Pers = @n ORDER BY d.Phone_No", new SqlParameter("@n", name)).Rows;
        Assert.Equal(2, phones.Count);
        Assert.Equal("9822000002", phones[1]["Phone_No"]);
    }
}
