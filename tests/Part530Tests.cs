using System.Data.SqlClient;
using Xunit;

// Admin/SubDispositionMaster.aspx: the sub-dispositions of each process's dispositions.
public class Part530Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";
    const string T = C + "TabContainer1$TabPanel1$";

    static Site Add(string status, string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("Admin/SubDispositionMaster.aspx");
        site.PostBack(new() { [C + "imgBtnAdd.x"] = "2", [C + "imgBtnAdd.y"] = "2" });
        site.PostBack(new() { [T + "Process_Id"] = "1" }, T + "Process_Id");
        site.PostBack(new() { [T + "Process_Id"] = "1", [T + "Disposition"] = status, [T + "Sub_Disposition"] = name, [C + "imgBtnSave.x"] = "2", [C + "imgBtnSave.y"] = "2" });
        return site;
    }

    [Fact]
    public void SubDispositionIsSavedOncePerDisposition()
    {
        var status = "S530" + Guid.NewGuid().ToString("N")[..6];
        Site.Query("INSERT INTO CallStatus (Pid, CALL_STATUS) VALUES (1, @s)", new SqlParameter("@s", status));
        var name = "Sub" + status;
        Assert.Contains("Record saved sucessfully!!", Add(status, name).Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Sub_Disposition_Master WHERE Pid = 1 AND Disposition = @d AND Sub_Disposition = @n",
            new SqlParameter("@d", status), new SqlParameter("@n", name))));
        Assert.Contains("Sub Disposition already Exists", Add(status, name).Html);
    }
}
