using System.Data.SqlClient;
using Xunit;

// 285_part: Evladex/ZENBEZA/encashonapp.aspx: the agent saves the customer's encash-on-app details and the call is
// sent to the chosen IVR; without the bank the details are refused.
public class Part285Tests
{
    [Fact]
    public void SavesTheDetailsAndTransfersTheCall()
    {
        Site.Table("Process_10_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Bank_Name varchar(100), City varchar(50), State varchar(50), Branch varchar(50)");
        Site.Table("Process_10229_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(20)");
        Site.Query("INSERT INTO Process_10_Master (Bank_Name, State) VALUES ('Bank285', 'State285');"
            + " DELETE FROM Address_Book_Detail WHERE Phone_no = '5285'; DELETE FROM Address_Book_Master WHERE Contact_Pers = 'IVR285';"
            + " INSERT INTO Address_Book_Master (Contact_Pers) VALUES ('IVR285'); INSERT INTO Address_Book_Detail (Ad_Id, Phone_no) VALUES (SCOPE_IDENTITY(), '5285');"
            + " DELETE FROM Admin_Extention_Master WHERE Extention_No = '2851'; INSERT INTO Admin_Extention_Master (Extention_No, Agent_Name, crm_unique_id_ext) VALUES ('2851', 'agent285', 'U285')");
        var id = Site.Scalar("INSERT INTO Process_10229_Master (Phone_No) VALUES ('9800028500'); SELECT SCOPE_IDENTITY()").ToString();
        try
        {
            var site = new Site();
            site.Get("Evladex/ZENBEZA/encashonapp.aspx?MasterId=" + id + "&AgentName=agent285");
            site.PostBack(new() { ["Call_Transfer"] = "5285", ["IFSC_Code"] = "IFSC0285", ["ImgBtnCallTransferConfirm"] = "x" });
            Assert.Contains("ToastAlertMessage('error','Bank Name  Required');", site.Html);
            site.PostBack(new() { ["Call_Transfer"] = "5285", ["IFSC_Code"] = "IFSC0285", ["Bank_Name"] = "Bank285", ["Principle_Amount_Booked1"] = "50000", ["Booking_Date1"] = "15/12/2026", ["ImgBtnCallTransferConfirm"] = "x" });
            Assert.Contains("Record saved and Call transfer to IVR", site.Html);
            Assert.Equal("Bank285|agent285|U285", string.Join("|", Site.Query("SELECT Bank_Name, AgentName, CrmUID FROM EncashOnApp WHERE Master_Id = @m", new SqlParameter("@m", int.Parse(id))).Rows[0].ItemArray));
            Assert.Equal("REDIRECT5285", Site.Scalar("SELECT pbx_command FROM Admin_Extention_Master WHERE Extention_No = '2851'"));
        }
        finally { Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = '2851'; DELETE FROM Address_Book_Detail WHERE Phone_no = '5285'; DELETE FROM Address_Book_Master WHERE Contact_Pers = 'IVR285'"); }
    }
}
