using System.Data.SqlClient;
using Xunit;

// 264_part: FollowUp/EscortLog.aspx (its EscortLog.aspx.cs, the follow-up page saved under the EscortLog class name,
// built as its own page; class renamed FollowUp_EscortLog): a phone number's process 234 leads, newest first, each
// with process 234's dispositions; Update logs the chosen disposition and remarks for that lead.
public class Part264Tests
{
    [Fact]
    public void ListsTheNumbersLeadsAndLogsAFollowUp()
    {
        Part092Tests.KeepPid(234);
        Part092Tests.Table("Process_234_Master", "Master_Id int IDENTITY(1,1) PRIMARY KEY, Phone_No varchar(16), SAN_InsertDate datetime, DealerId varchar(20), Email_Sell varchar(50), Email_Buy varchar(50), Name_Sell varchar(50), Name_Buy varchar(50), Type varchar(10), Month_Buy varchar(10), Year_Buy varchar(10), Owner_Buy varchar(10), Color_Buy varchar(20), Make_Buy varchar(20), Model_Buy varchar(20), Version_Buy varchar(20), Fuel_Type_Buy varchar(20), City_Buy varchar(20), With_Without_Warranty_Buy varchar(20), Price_Buy varchar(20), Km_Driven_Buy varchar(20), Month_Sell varchar(10), Year_Sell varchar(10), Owner_Sell varchar(10), Color_Sell varchar(20), Make_Sell varchar(20), Model_Sell varchar(20), Version_Sell varchar(20), Fuel_Type_Sell varchar(20), Reg_Place_Sell varchar(20), Reg_No_Sell varchar(20), Price_Sell varchar(20)");
        Part092Tests.Table("Process_234_Log", "Log_Id int IDENTITY(1,1) PRIMARY KEY, Master_Id int, Phone_No varchar(16), Start_Time datetime, End_Time datetime, CallStatus varchar(50), Remarks varchar(100)");
        if (Site.Scalar("SELECT 1 FROM CallStatus WHERE Pid = 234 AND Call_Status = 'Interested'") == null)
            Site.Query("INSERT INTO CallStatus (Pid, Call_Status) VALUES (234, 'Interested')");
        var phone = "98" + Random.Shared.Next(10000000, 99999999);
        var older = Site.Scalar("INSERT INTO Process_234_Master (Phone_No, SAN_InsertDate, Make_Buy) VALUES (@p, DATEADD(dd, -2, GETDATE()), 'Maruti'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone));
        Site.Query("INSERT INTO Process_234_Master (Phone_No, SAN_InsertDate, Make_Sell) VALUES (@p, GETDATE(), 'Honda')", new SqlParameter("@p", phone));

        var site = new Site();
        Assert.Contains("Recort Not Found.", site.Get("FollowUp/EscortLog.aspx?Phone_No=9" + phone));
        site.Get("FollowUp/EscortLog.aspx?Phone_No=" + phone);
        Assert.Matches("Honda[\\s\\S]*Maruti", site.Html);
        Assert.Contains("<option value=\"Interested\">Interested</option>", site.Html);
        var form = site.Html;
        site.PostBack(new() { ["gvFollowupDetails$ctl03$Disposition"] = "0", ["gvFollowupDetails$ctl03$btnUpdate"] = "Update" });
        Assert.Contains("Please Select Disposition !!", site.Html);
        site.Html = form;
        site.PostBack(new() { ["gvFollowupDetails$ctl03$Disposition"] = "Interested", ["gvFollowupDetails$ctl03$Remarks"] = "test drive", ["gvFollowupDetails$ctl03$btnUpdate"] = "Update" });
        Assert.Contains("Record updated.", site.Html);
        Assert.Equal(phone + "|Interested|test drive", string.Join("|", Site.Query("SELECT Phone_No, CallStatus, Remarks FROM Process_234_Log WHERE Master_Id = @m", new SqlParameter("@m", older)).Rows[0].ItemArray));
    }
}
