using System.Data.SqlClient;
using Xunit;

// AfterSaveURlSymeria.aspx: after a call is saved, opens a ticket in the complaint type's queue and logs it.
public class Part169Tests
{
    [Fact]
    public void ComplaintOpensATicketInItsQueue()
    {
        var queue = "Billing" + Guid.NewGuid().ToString("N")[..6];
        int queueId = Convert.ToInt32(Site.Scalar("INSERT INTO TMS_Queue_Master (Queue_Name) VALUES (@q); SELECT SCOPE_IDENTITY()", new SqlParameter("@q", queue)));
        Site.Query("INSERT INTO TMS_Priority_Master (Priority_Name, Order_No) VALUES ('Normal', 1); INSERT INTO TMS_Status_Master (Status_Name, Order_No) VALUES ('Open', 1)");

        var html = new Site().Get($"AfterSaveURlSymeria.aspx?Pid=7&MasterId=4321&ComplainType={queue}&Category=Meter&PhoneNo=9811144444");
        Assert.Contains("Error : Sub Category Required", html);
        Assert.Equal(0, Site.Query("SELECT Ticket_Id FROM TMS_Ticket_Master WHERE Queue_Id = @q AND Customer_Id = 4321", new SqlParameter("@q", queueId)).Rows.Count);

        new Site().Get($"AfterSaveURlSymeria.aspx?Pid=7&MasterId=4321&ComplainType={queue}&Category=Meter&SubCategory=High%20bill&PhoneNo=9811144444");
        var ticket = Site.Query("SELECT Ticket_Id, Customer_Id, Subject, Body_Text FROM TMS_Ticket_Master WHERE Queue_Id = @q AND Customer_Id = 4321", new SqlParameter("@q", queueId)).Rows;
        Assert.Single(ticket);
        Assert.Equal(4321, Convert.ToInt32(ticket[0]["Customer_Id"]));
        Assert.Equal(queue + " :Meter", ticket[0]["Subject"]);
        Assert.Contains("High bill", (string)ticket[0]["Body_Text"]);
        Assert.Equal("New Ticket", Site.Scalar("SELECT Log_Action FROM TMS_Ticket_Log WHERE Ticket_Id = @t", new SqlParameter("@t", ticket[0]["Ticket_Id"])));
    }
}
