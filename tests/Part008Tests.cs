using System.Data.SqlClient;
using Xunit;

// Admin/fenestrationAPI.aspx: posts a lead of a process to the partner's lead API (FenestrationLeadUrl, here a
// listener of this test on 127.0.0.1:8099) and logs what it sent and got in WINSHILD_Log.
[Collection("Outside")]
public class Part008Tests
{
    const string Fields = "Phone_No,State,City,Location,Medium,Source,Name,Alternate_contact_no,Email_id,Meeting_Location,Installtion_Zip_Code," +
        "Caller_Profile,Sales_Person_Meeting_With,Allocated_Sales_Manager,Sales_Manager_Phone_no,Sales_Manager_email_id,Reporting_Manager," +
        "Reporting_Manager_Mobile_No,Reporting_Manager_Email_Id,Remarks,Nature_of_project,Details_of_project,Requirement,Product_line," +
        "Description_of_the_requirement,Expected_start_date_of_project,Customer_Name_Material_Billed,Email_id_Customer,Contact_No_Person_Meeting," +
        "Medium_of_Purchase,Dealer_Details,Status_of_the_site,Description,Details,AMC_No,Invoice_No_and_Year,Date_of_job,Under_warranty,Issue," +
        "Warrenty_Period,Visit_Charges,Complaint_State,First_VisitTAT,Allocated_Person,Allocated_Person_No,Allocated_Person_MailID";

    static int Lead(string phone)
    {
        Site.Table("Process_908_Master", "Master_ID int IDENTITY(1,1) PRIMARY KEY", Fields);
        return Convert.ToInt32(Site.Scalar("INSERT INTO Process_908_Master (Phone_No, City) VALUES (@p, 'Pune'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone)));
    }

    [Fact]
    public void PostsTheLeadToThePartnerAndLogsIt()
    {
        int id = Lead("9812340008");
        using var partner = new Outside("{\"status\":\"lead accepted\"}", "http://127.0.0.1:8099/api/leads/");
        var html = new Site().Get("Admin/fenestrationAPI.aspx?Pid=908&MasterId=" + id + "&AgentName=agent1");
        Assert.Contains("lead accepted", html);
        var posted = partner.Requests.Single().Body;
        Assert.Contains("\"consumer_key\"", posted);
        Assert.Contains("\"Phone_No\":\"9812340008\"", posted);
        Assert.Contains("\"AgentID\":\"agent1\"", posted);
        var log = Site.Query("SELECT TOP 1 JsonData, RESPONSE FROM WINSHILD_Log WHERE JsonData LIKE '%9812340008%' ORDER BY Log_Id DESC");
        Assert.Contains("\"City\":\"Pune\"", log.Rows[0]["JsonData"].ToString());
        Assert.Contains("lead accepted", log.Rows[0]["RESPONSE"].ToString());
    }

    [Fact]
    public void AnUnknownMasterIdIsRefused()
    {
        Lead("9812340009");
        Assert.Equal("{\"success\":\"false\",\"array\":{\"result\":\"Invalid Master Id\"}}", new Site().Get("Admin/fenestrationAPI.aspx?Pid=908&MasterId=999999"));
    }
}
