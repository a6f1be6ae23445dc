using System.Data.SqlClient;
using System.Text;
using Xunit;

// Radiate/OBTEROInsertRecord.aspx: posted leads land in process 9 and campaign 8 for dialling; a lead
// without a name is refused.
public class Part071Tests
{
    static string Post(string json) =>
        new Site().Post("Radiate/OBTEROInsertRecord.aspx", new StringContent(json, Encoding.UTF8, "text/plain"));

    [Fact]
    public void PostedLeadIsQueuedForDialling()
    {
        Site.Table("Process_9_Master", "Master_Id int IDENTITY(1,1), Phone_No varchar(16) NOT NULL PRIMARY KEY, SAN_InsertDate datetime, SAN_FileName varchar(70), SAN_DNC bit,"
            + " CAMPAIGN_CODE varchar(50), UID varchar(50), LEAD_SOURCE varchar(50), LEAD_GEN_DATE varchar(30), CUSTOMER_NAME varchar(100), AGE varchar(10), EMAIL varchar(100), GENDER varchar(10),"
            + " CITY varchar(50), WALLET_POTENTIAL varchar(50), PRODUCT_TYPE varchar(50), LCN varchar(50), ADDITIONAL_INFO varchar(200)");
        Site.Table("File_9_Master", "File_Id int IDENTITY(1,1) PRIMARY KEY, File_Name varchar(100), Inserted_On datetime, Updated_On datetime, IsActive bit, Mark_For_Deletion bit");
        Site.Table("Campaign_9_Mapping", "SrNo int IDENTITY(1,1) PRIMARY KEY, Campaign_Id int, Customer_Id int, Dialed bit, Call_Again_Time datetime, No_Of_Attempts int, Do_Not_Call bit,"
            + " Call_Connected bit, Unique_Id varchar(30), Call_Again_PhoneNo varchar(16), Stop_Calling bit, File_Id int, Call_Again_Type varchar(30)");
        var phone = "97" + DateTime.Now.ToString("HHmmssff");
        string Lead(string name) => "[{\"CAMPAIGN_CODE\":\"C1\",\"UID\":\"U" + phone + "\",\"LEAD_SOURCE\":\"Web\",\"LEAD_GEN_DATE\":\"12-13-2026\",\"LEAD_GEN_TIME\":\"10:30\","
            + "\"CUSTOMER_NAME\":\"" + name + "\",\"AGE\":\"30\",\"MOBILE\":\"" + phone + "\",\"EMAIL\":\"a@b.c\",\"GENDER\":\"M\",\"CITY\":\"Pune\",\"WALLET_POTENTIAL\":\"\",\"PRODUCT_TYPE\":\"Card\",\"LCN\":\"\",\"ADDITIONAL_INFO\":\"\"}]";

        Assert.Equal("[{\"response\":\"Success\",\"UID\":\"U" + phone + "\"}]", Post(Lead("Asha")));
        var row = Site.Query("SELECT M.CUSTOMER_NAME, C.Campaign_Id, C.Dialed, C.Call_Again_Type FROM Process_9_Master M JOIN Campaign_9_Mapping C ON C.Customer_Id = M.Master_Id WHERE M.Phone_No = @p", new SqlParameter("@p", phone));
        Assert.Equal(new object[] { "Asha", 8, false, "External API" }, Assert.Single(row.Rows.Cast<System.Data.DataRow>()).ItemArray);

        Assert.StartsWith("CUSTOMER_NAME Required", Post(Lead("")));
    }
}
