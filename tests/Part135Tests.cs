using System.Data.SqlClient;
using Xunit;

// Evladex/allcrm.aspx: the call screen that another server's call screen opens for a customer it names by unique
// reference number; the page finds the customer (getMasterDetailsOtherDB) in the process it serves for the request
// (process 1 when no request server is named) and shows its campaign row, or says the record is not found.
public class Part135Tests
{
    [Fact]
    public void TheCustomerIsFoundByItsUniqueReferenceNumber()
    {
        Part011Tests.Process1Tables();
        Site.Query("IF COL_LENGTH('Process_1_Master', 'Uniq_Ref_No') IS NULL ALTER TABLE Process_1_Master ADD Uniq_Ref_No varchar(50)");
        var reference = "R135" + Random.Shared.Next(100000, 999999);
        var master = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, Customer_Name, Uniq_Ref_No) VALUES ('9813500001', 'Ravi', @r); SELECT SCOPE_IDENTITY()", new SqlParameter("@r", reference)));
        var srNo = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_1_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) VALUES (1, @m, 1, 0); SELECT SCOPE_IDENTITY()", new SqlParameter("@m", master)));
        try
        {
            var site = new Site();
            site.Get($"Evladex/allcrm.aspx?LoginServer=BT&PID=7&CustomerName=Ravi&UniqRefNo={reference}&AgentName=agent135&ExtNo=135&CRMUID={reference}");
            Assert.Contains("<span id=\"lblCampaignId\">1</span>", site.Html);
            Assert.Contains($"<span id=\"lblSrNo\">{srNo}</span>", site.Html);
            Assert.Contains($"<span id=\"Master_Id\">{master}</span>", site.Html);

            site.Get($"Evladex/allcrm.aspx?LoginServer=BT&PID=7&CustomerName=Ravi&UniqRefNo={reference}X&CRMUID={reference}X");
            Assert.Contains("Record Not found", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM Campaign_1_Mapping WHERE SrNo = @s; DELETE FROM Process_1_Master WHERE Master_Id = @m; DELETE FROM UnifiedCRM_PageSave_Status WHERE CRM_Unique_Id = @r",
                new SqlParameter("@s", srNo), new SqlParameter("@m", master), new SqlParameter("@r", reference));
        }
    }
}
