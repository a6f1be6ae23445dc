using System.Data.SqlClient;
using Xunit;

// 201_part: TORRELIAAgentCallingEvladex.aspx, the calling sheet that the agent's screen opens for a customer's number
// (SAN_Form_Fields): the customer's phone numbers, a disposition logged against one, and that number's log.
public class Part201Tests
{
    const string Row = "grdDetails$ctl02$";

    [Fact]
    public void LogsADispositionAgainstTheCustomersNumber()
    {
        var admin = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(admin, "T201" + Guid.NewGuid().ToString("N")[..8]);
        string phone = "98201" + Random.Shared.Next(10000, 99999), ext = "201" + Random.Shared.Next(1000, 9999), status = "D201_" + Guid.NewGuid().ToString("N")[..6];
        Site.Query($"INSERT INTO Process_{pid}_Master (Phone_No, Customer_Name) VALUES (@ph, 'Kiran');" +
            "INSERT INTO Admin_Extention_Master (Extention_No, Pid, Caller_Id, State_Time) VALUES (@e, @p, @ph, GETDATE());" +
            "INSERT INTO CallStatus (Pid, Call_Status) VALUES (@p, @s); INSERT INTO Sub_Disposition_Master (Sub_Disposition, Pid, Disposition) VALUES ('Busy', @p, @s)",
            new SqlParameter("@ph", phone), new SqlParameter("@e", ext), new SqlParameter("@p", pid), new SqlParameter("@s", status));
        try
        {
            var site = new Site();
            site.Get($"TORRELIAAgentCallingEvladex.aspx?Phone={phone}&AgentName=agent201");
            Assert.Contains($"<td>Phone No</td><td>{phone}</td>", site.Html);
            site.PostBack(new() { [Row + "TxtRemarks"] = "call at 5" }, Row + "btnedit");
            Assert.Contains("Kindly select the disposition.", site.Html);

            site.PostBack(new() { [Row + "ddlDisposition"] = status }, Row + "ddlDisposition");
            site.PostBack(new() { [Row + "ddlDisposition"] = status, [Row + "ddlSubDisposition"] = "Busy", [Row + "TxtRemarks"] = "call at 5" }, Row + "btnedit");
            Assert.Contains("Record Saved Successfully...", site.Html);
            Assert.Equal($"{phone}|agent201|{status}|Busy|call at 5", string.Join("|", Site.Query($"SELECT Phone_No, Agent_Name, CallStatus, SAN_Sub_Disposition, Remarks FROM Process_{pid}_Log").Rows[0].ItemArray));

            site.PostBack(new(), Row + "btnView");
            Assert.Contains($"<td>agent201</td><td>{status}</td><td>Busy</td><td>call at 5</td>", site.Html);
        }
        finally
        {
            Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e", new SqlParameter("@e", ext));
        }
    }
}
