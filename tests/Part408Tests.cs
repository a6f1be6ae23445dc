using System.Data.SqlClient;
using Xunit;

// 408_part: Update/CDRAbandonCallTrigger.aspx builds the CDR trigger that sets a callback for each abandoned incoming
// call of the campaigns flagged for it.
public class Part408Tests
{
    // Built for a flagged campaign of process 1, the trigger acts on each CDR insert: an abandoned incoming call (reached
    // the ACD, no agent) from a new number gets a master row and a mapping row called back at the call's time; an
    // answered call gets nothing.
    [Fact]
    public void BuildsTheTriggerThatCallsBackAnAbandonedCall()
    {
        Part011Tests.Process1Tables();
        var name = "C" + Guid.NewGuid().ToString("N")[..8];
        var acd = new Random().Next(40000, 49999).ToString();
        string lost = "98" + new Random().Next(10000000, 99999999), answered = "97" + new Random().Next(10000000, 99999999);
        var campaign = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, ACD_Code, Set_AutoCallback_On_Incoming_Call) VALUES (@n, 1, 1, @a, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", name), new SqlParameter("@a", acd)));
        try
        {
            var site = new Site();
            site.Get("Update/CDRAbandonCallTrigger.aspx");
            site.PostBack(new() { ["btnGenerateTrigger"] = "Generate Trigger" });
            Assert.Contains("Trigger Created on below Campaigns", site.Html);
            Assert.Contains($"<td>{name}</td>", site.Html);
            Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM sysobjects WHERE name = 'AutoTRGsetCallbackOnIncomingCall' AND type = 'TR'")));

            Site.Query("INSERT INTO CDR (Start_Time, Acd_Time, Called_No, Out_In, Acd_Code) VALUES ('2026-02-01 10:00:00', '2026-02-01 10:00:05', @l, 'IN', @a);" +
                " INSERT INTO CDR (Start_Time, Acd_Time, Agent_Time, Called_No, Out_In, Acd_Code) VALUES ('2026-02-01 11:00:00', '2026-02-01 11:00:05', '2026-02-01 11:00:09', @n, 'IN', @a)",
                new SqlParameter("@l", "91" + lost), new SqlParameter("@n", answered), new SqlParameter("@a", acd));
            var row = Site.Query("SELECT Dialed, Call_Again_Time, Call_Again_PhoneNo, Call_Again_Type, SAN_FileName FROM Campaign_1_Mapping JOIN Process_1_Master ON Master_Id = Customer_Id WHERE Campaign_Id = @c",
                new SqlParameter("@c", campaign)).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal(new object[] { false, new DateTime(2026, 2, 1, 10, 0, 0), lost, "System-Incoming Call", "Incoming Call" }, row.ItemArray);
            Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Process_1_Master WHERE Phone_No = @n", new SqlParameter("@n", answered))));
        }
        finally
        {
            Site.Query("IF EXISTS (SELECT name FROM sysobjects WHERE name = 'AutoTRGsetCallbackOnIncomingCall' AND type = 'TR') DROP TRIGGER AutoTRGsetCallbackOnIncomingCall;" +
                " DELETE FROM CDR WHERE Acd_Code = @a; DELETE FROM Process_1_Master WHERE Master_Id IN (SELECT Customer_Id FROM Campaign_1_Mapping WHERE Campaign_Id = @c);" +
                " DELETE FROM Campaign_1_Mapping WHERE Campaign_Id = @c; DELETE FROM Campaign_Master WHERE Campaign_Id = @c", new SqlParameter("@a", acd), new SqlParameter("@c", campaign));
        }
    }

    // One CDR insert that adds two abandoned calls sets a callback for each caller, not only for one of them.
    [Fact]
    public void CallsBackEachAbandonedCallOfOneInsert()
    {
        Part011Tests.Process1Tables();
        var acd = new Random().Next(50000, 59999).ToString();
        string first = "98" + new Random().Next(10000000, 99999999), second = "96" + new Random().Next(10000000, 99999999);
        var campaign = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, ACD_Code, Set_AutoCallback_On_Incoming_Call) VALUES (@n, 1, 1, @a, 1); SELECT SCOPE_IDENTITY()",
            new SqlParameter("@n", "C" + Guid.NewGuid().ToString("N")[..8]), new SqlParameter("@a", acd)));
        try
        {
            var site = new Site();
            site.Get("Update/CDRAbandonCallTrigger.aspx");
            site.PostBack(new() { ["btnGenerateTrigger"] = "Generate Trigger" });
            Site.Query("INSERT INTO CDR (Start_Time, Acd_Time, Called_No, Out_In, Acd_Code) VALUES ('2026-02-01 10:00:00', '2026-02-01 10:00:05', @f, 'IN', @a), ('2026-02-01 10:01:00', '2026-02-01 10:01:05', @s, 'IN', @a)",
                new SqlParameter("@f", first), new SqlParameter("@s", second), new SqlParameter("@a", acd));
            Assert.Equal(new[] { second, first }, Site.Query("SELECT Call_Again_PhoneNo FROM Campaign_1_Mapping WHERE Campaign_Id = @c ORDER BY Call_Again_Time DESC",
                new SqlParameter("@c", campaign)).Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToArray());
        }
        finally
        {
            Site.Query("IF EXISTS (SELECT name FROM sysobjects WHERE name = 'AutoTRGsetCallbackOnIncomingCall' AND type = 'TR') DROP TRIGGER AutoTRGsetCallbackOnIncomingCall;" +
                " DELETE FROM CDR WHERE Acd_Code = @a; DELETE FROM Process_1_Master WHERE Master_Id IN (SELECT Customer_Id FROM Campaign_1_Mapping WHERE Campaign_Id = @c);" +
                " DELETE FROM Campaign_1_Mapping WHERE Campaign_Id = @c; DELETE FROM Campaign_Master WHERE Campaign_Id = @c", new SqlParameter("@a", acd), new SqlParameter("@c", campaign));
        }
    }
}
