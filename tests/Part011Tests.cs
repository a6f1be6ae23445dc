using System.Data.SqlClient;
using Xunit;

// SearchPhoneNo.aspx: finds a phone number in a process's master, campaign mapping and call log.
public class Part011Tests
{
    // Process 1's own tables, as the process master page creates them, with one customer who was called once.
    public static void Process1Tables()
    {
        if (Site.Query("SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Process_1_Master'").Rows.Count == 1) return;
        Site.Query(@"CREATE TABLE Process_1_Master (Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), Customer_Name varchar(50))
            CREATE TABLE File_1_Master (File_Id int IDENTITY(1,1) NOT NULL, File_Name varchar(100))
            CREATE TABLE Campaign_1_Mapping (SrNo int IDENTITY(1,1) NOT NULL, Campaign_Id int, Customer_Id int, File_Id int, Dialed bit)
            CREATE TABLE Process_1_Log (Log_Id int IDENTITY(1,1) NOT NULL, Master_Id int, Phone_No varchar(16), Start_Time datetime)
            INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) VALUES (1, 1, 1)
            INSERT INTO Process_1_Master (Phone_No, Customer_Name) VALUES ('9800011111', 'Asha')
            INSERT INTO File_1_Master (File_Name) VALUES ('a.csv')
            INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (1, 1, 1, 0)
            INSERT INTO Process_1_Log (Master_Id, Phone_No, Start_Time) VALUES (1, '9800011111', GETDATE())");
    }

    public static Site Admin()
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        return site;
    }

    [Fact]
    public void SearchShowsTheCustomerTheMappingAndTheCalls()
    {
        Process1Tables();
        var site = Admin();
        site.Get("SearchPhoneNo.aspx");
        Assert.Contains("<option value=\"1\">Process1</option>", site.Html);
        site.PostBack(new() { ["ddlProcessName"] = "1", ["txtPhoneNo"] = "9800011111", ["imgBtnSearch.x"] = "3", ["imgBtnSearch.y"] = "3" });
        Assert.Contains("<td>Asha</td>", site.Html);
        Assert.Contains("<td>a.csv</td>", site.Html);
        Assert.Matches("id=\"lblLog_Id\">\\d+<", site.Html);

        site.PostBack(new() { ["ddlProcessName"] = "1", ["txtPhoneNo"] = "9811111111", ["imgBtnSearch.x"] = "3", ["imgBtnSearch.y"] = "3" });
        Assert.Contains("0 record found in Master Table.", site.Html);
    }
}
