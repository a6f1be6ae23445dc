using System.Data.SqlClient;
using Xunit;

// 452_part: API_PAGE.aspx, the dialer's JSON API; RequestFor names the job, the body carries its fields.
public class Part452Tests
{
    [Fact]
    public void AddBreakStoresTheBreakAndListsItForTheProcess()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N").Substring(0, 6);
        var site = new Site();
        var html = site.PostJson("API_PAGE.aspx?RequestFor=ADD_BREAK", "{\"operation\":\"add\",\"Process_name\":\"Process1\",\"break_name\":\"" + name + "\",\"break_time\":\"15\",\"assigned_to_process\":\"Y\",\"refno\":\"r1\"}");
        Assert.Equal("{\"response\":\"BR000\",\"data\":\"BREAK ADDED Successfully!!!\",\"count\":\"r1\"}", html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Agent_Break_Master b JOIN Process_Break p ON p.Break_Id = b.Break_Id WHERE p.Pid = 1 AND b.Break_Name = @n AND b.Break_Time = 15", new SqlParameter("@n", name))));
        Assert.Contains("\"" + name + "\"", site.PostJson("API_PAGE.aspx?RequestFor=GET_BREAKLIST", "{\"operation\":\"list\",\"process_name\":\"Process1\",\"refno\":\"r2\"}"));
    }

    [Fact]
    public void AddBreakRefusesABreakTimeThatIsNoNumber()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Assert.Contains("\"BR004\"", new Site().PostJson("API_PAGE.aspx?RequestFor=ADD_BREAK", "{\"operation\":\"add\",\"Process_name\":\"Process1\",\"break_name\":\"" + name + "\",\"break_time\":\"x\",\"refno\":\"r1\"}"));
        Assert.Equal(0, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Agent_Break_Master WHERE Break_Name = @n", new SqlParameter("@n", name))));
    }

    [Fact]
    public void AddBreakAnswersForABreakNotAssignedToTheProcess()
    {
        var name = "Tea" + Guid.NewGuid().ToString("N").Substring(0, 6);
        Assert.Equal("{\"response\":\"BR000\",\"data\":\"BREAK ADDED Successfully!!!\",\"count\":\"r1\"}", new Site().PostJson("API_PAGE.aspx?RequestFor=ADD_BREAK", "{\"operation\":\"add\",\"Process_name\":\"Process1\",\"break_name\":\"" + name + "\",\"break_time\":\"15\",\"assigned_to_process\":\"N\",\"refno\":\"r1\"}"));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Agent_Break_Master WHERE Break_Name = @n", new SqlParameter("@n", name))));
    }
}
