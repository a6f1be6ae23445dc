using Xunit;

// cp/ShutDown.aspx: opens the PBX's shutdown script when the PBX address (Company_Setup.Ip_Address) answers a ping.
public class Part098Tests
{
    static string Open(string ip)
    {
        var before = Site.Scalar("SELECT Ip_Address FROM Company_Setup");
        Site.Query("UPDATE Company_Setup SET Ip_Address = @ip", new System.Data.SqlClient.SqlParameter("@ip", ip));
        try
        {
            var site = Part011Tests.Admin();
            return site.Get("cp/ShutDown.aspx");
        }
        finally { Site.Query("UPDATE Company_Setup SET Ip_Address = @ip", new System.Data.SqlClient.SqlParameter("@ip", before)); }
    }

    [Fact]
    public void AReachablePbxGetsItsShutdownScript() =>
        Assert.Contains("<iframe src=\"http://127.0.0.1/shutdown.php\">", Open("127.0.0.1"));

    [Fact]
    public void AnUnreachablePbxShowsTheErrorAndTheLocalPage()
    {
        var html = Open("pbx.invalid");
        Assert.Contains("Not Able to Communicate to the SAN IP PBX at pbx.invalid.", html);
        Assert.Contains("<iframe src=\"shutdown.htm\">", html);
    }
}
