using Xunit;

// 549_part: ChatRequestStatus.aspx (ChatRequestStatus), the open chat requests: those of the last 15 minutes are
// listed, coloured by age; older ones are not. (Accepting one needs an agent's session, which the licence
// check stops.)
public class Part549Tests
{
    [Fact]
    public void ListsTheRequestsOfTheLastFifteenMinutes()
    {
        string fresh = "Fresh" + Guid.NewGuid().ToString("N")[..8], old = "Old" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Chat_Request(Request_Name,Request_Email_Id,Request_Message,Request_Time) VALUES(@f,'a@b.in','hello',GETDATE());"
            + "INSERT INTO Chat_Request(Request_Name,Request_Email_Id,Request_Message,Request_Time) VALUES(@o,'a@b.in','hello',DATEADD(mi,-20,GETDATE()))",
            new System.Data.SqlClient.SqlParameter("@f", fresh), new System.Data.SqlClient.SqlParameter("@o", old));
        var site = Part043Tests.SignedInAdmin();
        site.Get("ChatRequestStatus.aspx");
        Assert.Contains(fresh, site.Html);
        Assert.Contains("background-color:PaleGreen", site.Html);
        Assert.DoesNotContain(old, site.Html);
    }

    [Fact]
    public void AnAcceptedRequestShowsItsAgeSinceAcceptance()
    {
        string name = "Taken" + Guid.NewGuid().ToString("N")[..8];
        Site.Query("INSERT INTO Chat_Request(Request_Name,Request_Email_Id,Request_Message,Request_Time,Requested_Accpted,Requested_Accpted_By,Requested_Accpted_Time)"
            + " VALUES(@n,'a@b.in','hello',DATEADD(mi,-6,GETDATE()),1,'agent549',DATEADD(mi,-5,GETDATE()))", new System.Data.SqlClient.SqlParameter("@n", name));
        var site = Part043Tests.SignedInAdmin();
        site.Get("ChatRequestStatus.aspx");
        Assert.Matches("(?s)<td>" + name + "</td>(?:(?!</tr>).)*<td>00:05:0\\d\\s*</td>", site.Html);
    }
}
