using Xunit;

// Admin/ProcessEntryMaster.aspx: named entries of a process, each with its master and log fields.
public class Part124Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static Site AddAndSave(string name)
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("Admin/ProcessEntryMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "1", [C + "imgBtnAdd.y"] = "1" });
        site.PostBack(new() { [C + "imgBtnSave.x"] = "1", [C + "imgBtnSave.y"] = "1", [C + "ddlProcessName"] = "1", [C + "txtEntryName"] = name });
        return site;
    }

    [Fact]
    public void AddedEntryIsSaved()
    {
        Site.Query("DELETE FROM Entry_Master WHERE Entry_Name = 'PART124 ENTRY'");
        var site = AddAndSave("PART124 ENTRY");
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT Pid FROM Entry_Master WHERE Entry_Name = 'PART124 ENTRY'")));
    }

    [Fact]
    public void MasterFieldAddedOnItsTabIsSaved()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM Process_Master WHERE Pid = 1 AND Field_Name = 'Customer_Name') INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Field_Type, Control_Type, Field_Length, Order_No) VALUES (1, 'Customer_Name', 'Customer Name', 'Varchar', 'Text Box', 50, 1)");
        Site.Query("DELETE FROM Entry_Master WHERE Entry_Name = 'PART124 FIELDS'");
        var site = AddAndSave("PART124 FIELDS");
        var id = Site.Scalar("SELECT Entry_Id FROM Entry_Master WHERE Entry_Name = 'PART124 FIELDS'");
        Site.Query("DELETE FROM Entry_Details WHERE Entry_Id = @id", new System.Data.SqlClient.SqlParameter("@id", id));
        site.PostBack(new() { ["__EVENTARGUMENT"] = "1" }, C + "TabContainer1");
        site.PostBack(new(), C + "LinkButtonAddLink1");
        site.PostBack(new() { [C + "gvDetails1$ctl02$Field_Name"] = "Customer_Name", [C + "imgBtnSave.x"] = "1", [C + "imgBtnSave.y"] = "1" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("Master", Site.Scalar("SELECT Entry_Type FROM Entry_Details WHERE Entry_Id = @id AND Field_Name = 'Customer_Name'", new System.Data.SqlClient.SqlParameter("@id", id)));
    }

    [Fact]
    public void ExistingEntryNameIsRefused()
    {
        Site.Query("IF NOT EXISTS (SELECT Entry_Id FROM Entry_Master WHERE Entry_Name = 'PART124 TWICE') INSERT INTO Entry_Master (Entry_Name, Pid) VALUES ('PART124 TWICE', 1)");
        var site = AddAndSave("PART124 TWICE");
        Assert.Contains("Entry Name already Exists", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Entry_Master WHERE Entry_Name = 'PART124 TWICE'")));
    }
}
