using System.Data.SqlClient;
using Xunit;

// 027_part: SQLServer1.aspx, the insert API: a lead from the query string lands in the named process and is queued in
// the named campaign (file SANFileName, call-back at CallBackDateTime); with FilePriorty it sets a file's priority.
public class Part027Tests
{
    static (int pid, string process, string campaign) Process(Site admin)
    {
        var name = "P027" + Guid.NewGuid().ToString("N")[..6];
        int pid = Part074Tests.CreateProcess(admin, name);
        Site.Query("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1)", new SqlParameter("@n", name + "c"), new SqlParameter("@p", pid));
        return (pid, name, name + "c");
    }

    [Fact]
    public void InsertsTheLeadAndQueuesItsCallBack()
    {
        var (pid, process, campaign) = Process(Part043Tests.SignedInAdmin());
        var site = new Site();
        Assert.Equal("Success", site.Get($"SQLServer1.aspx?Process={process}&Campaign={campaign}&PhoneNo=919800002701&Customer_Name=Asha%20%26%20Co&SANFileName=Web027&SetCallBack=1&CallBackDateTime=12-24-2026%2010:30&CallAgainType=Web"));
        Assert.Equal("Success", site.Get($"SQLServer1.aspx?Process={process}&Campaign={campaign}&PhoneNo=9800002702&Customer_Name=Ravi&SANFileName=Web027"));
        var rows = Site.Query($"SELECT M.Phone_No, M.Customer_Name, M.SAN_FileName, F.File_Name, C.Call_Again_Time, C.Call_Again_Type FROM Process_{pid}_Master M JOIN Campaign_{pid}_Mapping C ON C.Customer_Id = M.Master_Id JOIN File_{pid}_Master F ON F.File_Id = C.File_Id ORDER BY M.Phone_No");
        Assert.Equal("9800002701|Asha & Co|Web027|Web027|2026-12-24 10:30|Web", string.Join("|", rows.Rows[0].ItemArray.Select(v => v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm") : v)));
        Assert.Equal("9800002702|Ravi|Web027|Web027||", string.Join("|", rows.Rows[1].ItemArray));
        Assert.Equal("Success", site.Get($"SQLServer1.aspx?Process={process}&Campaign={campaign}&PhoneNo=9800002702&SANFileName=Web027&UpdateMaster=0"));
        Assert.Equal(2, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM Campaign_{pid}_Mapping")));
        Assert.Equal("Invalid Process Name.", site.Get($"SQLServer1.aspx?Process=No{process}&Campaign={campaign}&PhoneNo=9800002703"));
        Assert.Equal("Invalid Phone No.", site.Get($"SQLServer1.aspx?Process={process}&Campaign={campaign}&PhoneNo=98000x"));
    }

    [Fact]
    public void SetsAFilesPriority()
    {
        var (pid, process, campaign) = Process(Part043Tests.SignedInAdmin());
        var site = new Site();
        site.Get($"SQLServer1.aspx?Process={process}&Campaign={campaign}&PhoneNo=9800002704&SANFileName=Prio027");
        Assert.Equal("File Priorty changed sucessfully.", site.Get($"SQLServer1.aspx?Process={process}&FilePriorty=3&SANFileName=Prio027&FileActive=false"));
        var file = Site.Query($"SELECT File_Priority, IsActive FROM File_{pid}_Master WHERE File_Name = 'Prio027'").Rows[0];
        Assert.Equal("3|False", file[0] + "|" + file[1]);
        Assert.Equal("File not found.", site.Get($"SQLServer1.aspx?Process={process}&FilePriorty=3&SANFileName=None027"));
        Assert.Equal("SANFileName Required !!", site.Get($"SQLServer1.aspx?Process={process}&FilePriorty=3"));
    }
}
