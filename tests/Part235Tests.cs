using System.Data.SqlClient;
using Xunit;

// 235_part: lorsanex.aspx (lorsanex), the partner search of process 7 where an agent adds a disposition and remarks.
public class Part235Tests
{
    // The page names process 7's tables: made by hand here, with the fields the search reads.
    static int Customer(string partner)
    {
        Site.Table("Process_7_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), Partner_Code varchar(20), Partner_Name varchar(50), RN_Customer_Name varchar(50), Registration_No varchar(20), Policy_Expiry_Date datetime");
        Site.Table("Process_7_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, SrNo int, Phone_No varchar(16), Extention_No varchar(10), Agent_Name varchar(50), Team_Leader_Id int, Start_Time datetime, End_Time datetime, CallType varchar(50), CallStatus varchar(50), SAN_Sub_Disposition varchar(100), Campaign_Id int, Remarks varchar(200)");
        Site.Table("Campaign_7_Mapping", "SrNo int IDENTITY(1,1) PRIMARY KEY, Campaign_Id int, Customer_Id int, Disposition varchar(50), Last_Log_Id int, Last_Call_Time datetime");
        Site.Query("DELETE FROM Process_Master WHERE Pid = 7; INSERT INTO Process_Master (Pid, Field_Name, Field_Description, Show_In_APP, Show_In_TMS) VALUES (7, 'Partner_Name', 'Partner', 1, 1);"
            + " IF NOT EXISTS (SELECT 1 FROM CallStatus WHERE Pid = 7 AND Call_Status = 'Renewed') INSERT INTO CallStatus (Pid, Call_Status, Agent_Selectable, Sub_Dispositions) VALUES (7, 'Renewed', 1, 'Online,Branch')");
        int id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_7_Master (Phone_No, Partner_Code, Partner_Name, Policy_Expiry_Date) VALUES ('9800000235', @p, 'Lorsa Motors', GETDATE()); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", partner)));
        Site.Query("INSERT INTO Campaign_7_Mapping (Campaign_Id, Customer_Id) VALUES (1, @id)", new SqlParameter("@id", id));
        return id;
    }

    [Fact]
    public void RemarksOnAFoundCustomerAreLoggedAndMarkTheMapping()
    {
        var partner = "P" + Guid.NewGuid().ToString("N")[..8];
        int id = Customer(partner);
        var site = new Site();
        site.Get("lorsanex.aspx?Partner_Code=" + partner);
        Assert.Contains("Lorsa Motors", site.Html);
        site.PostBack(new(), "grdData$ctl02$AddRemarks");
        site.PostBack(new() { ["ddlDisposition"] = "Renewed" }, "ddlDisposition");
        site.PostBack(new() { ["ddlDisposition"] = "Renewed", ["ddlSubDisposition"] = "Branch", ["txtRemarks"] = "Paid at branch", ["btnAddRemarks"] = "Save" });
        Assert.Contains("Record Saved successfully", site.Html);
        var log = Site.Query("SELECT Log_Id, Phone_No, CallStatus, SAN_Sub_Disposition, Remarks FROM Process_7_Log WHERE Master_Id = @id", new SqlParameter("@id", id)).Rows[0];
        Assert.Equal(("9800000235", "Renewed", "Branch", "Paid at branch"), (log["Phone_No"].ToString(), log["CallStatus"].ToString(), log["SAN_Sub_Disposition"].ToString(), log["Remarks"].ToString()));
        Assert.Equal(log["Log_Id"], Site.Scalar("SELECT Last_Log_Id FROM Campaign_7_Mapping WHERE Customer_Id = @id", new SqlParameter("@id", id)));
    }

    [Fact]
    public void ASearchWithNoCriteriaIsRefused()
    {
        var site = new Site();
        site.Get("lorsanex.aspx");
        site.PostBack(new() { ["btnSearch"] = "Search" });
        Assert.Contains("Select atleast one search criteria.", site.Html);
    }
}
