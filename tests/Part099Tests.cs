using Xunit;

// cp/DataManagement.aspx: finds a campaign's records by the filters chosen and allocates the ticked ones to an agent.
// A process of its own, with the tables that process creation makes for it (Process_<pid>_Master, File_<pid>_Master,
// Campaign_<pid>_Mapping), one customer in its campaign and one agent.
public class Part099Tests
{
    static (int pid, int campaign) Process()
    {
        if (Site.Scalar("SELECT Pid FROM Process WHERE Process_Name = 'DataMgmt'") is not int pid)
        {
            pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name, Process_Status, No_Of_Master_Column, IsClosed) VALUES ('DataMgmt', 1, 1, 0); SELECT SCOPE_IDENTITY()"));
            Site.Query($@"INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status, Type, StartDate, EndDate, From_Hrs, To_Hrs) VALUES ('DataMgmtCampaign', {pid}, 1, 'Outbound', '20000101', '20991231', '00:00:00', '23:59:59')
                INSERT INTO Process_Rights (Process_Id, User_Id, View_Process) VALUES ({pid}, 1, 1)
                INSERT INTO Admin_Agent_Master (Agent_Name, Pid) VALUES ('dmagent', {pid})
                CREATE TABLE Process_{pid}_Master (Master_Id int IDENTITY(1,1) NOT NULL, Phone_No varchar(16), Branch_Id int, SAN_DNC bit, isDNC bit, SAN_InsertDate datetime)
                CREATE TABLE File_{pid}_Master (File_Id int IDENTITY(1,1) NOT NULL, File_Name varchar(100), Inserted_On datetime, Updated_On datetime, isActive bit, Mark_For_Deletion bit, File_Priority int)
                CREATE TABLE Campaign_{pid}_Mapping (SrNo int IDENTITY(1,1) NOT NULL, Campaign_Id int, Customer_Id int, File_Id int, Dialed bit, Agent_Id varchar(50), Map_To_Agent bit,
                    Call_Again_Time datetime, Call_Again_Type varchar(50), Disposition varchar(50), No_Of_Attempts int, Do_Not_Call bit, Call_Connected bit, Hangup_Cause int)
                INSERT INTO Process_{pid}_Master (Phone_No) VALUES ('9800099099')
                INSERT INTO File_{pid}_Master (File_Name, Mark_For_Deletion) VALUES ('dm.csv', 0)
                INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES ('DataMgmtOther', {pid}, 1)
                INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed) SELECT Campaign_Id, 1, 1, 0 FROM Campaign_Master WHERE Campaign_Name IN ('DataMgmtCampaign', 'DataMgmtOther')");
        }
        return (pid, Convert.ToInt32(Site.Scalar("SELECT Campaign_Id FROM Campaign_Master WHERE Campaign_Name = 'DataMgmtCampaign'")));
    }

    [Fact]
    public void FindsTheCampaignsRecordsAndAllocatesTheTickedOne()
    {
        var (pid, campaign) = Process();
        Site.Query($"UPDATE Campaign_{pid}_Mapping SET Agent_Id = NULL, Map_To_Agent = NULL");
        var site = Part011Tests.Admin();
        site.Get("cp/DataManagement.aspx");
        Assert.Contains($"<option value=\"{pid}\">DataMgmt</option>", site.Html);
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString() }, "ddlCampaign");

        var search = new Dictionary<string, string> { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString(), ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" };
        site.PostBack(search);
        Assert.Contains("<td>9800099099</td>", site.Html);

        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString(), ["ddlAgentName"] = "dmagent", ["GridView1$ctl02$SelectAll"] = "on", ["btnAllocate"] = "Allocate" });
        Assert.Contains("1 Records Allocated to dmagent", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM Campaign_{pid}_Mapping WHERE Agent_Id = 'dmagent' AND Map_To_Agent = 1")));
    }

    // Apply All allocates by the search condition alone: the other campaign's record stays as it was.
    [Fact]
    public void AllocatingAllTouchesOnlyTheSearchedCampaign()
    {
        var (pid, campaign) = Process();
        Site.Query($"UPDATE Campaign_{pid}_Mapping SET Agent_Id = NULL, Map_To_Agent = NULL");
        var site = Part011Tests.Admin();
        site.Get("cp/DataManagement.aspx");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString() }, "ddlCampaign");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString(), ["ddlAgentName"] = "dmagent", ["Apply_All"] = "on", ["btnAllocate"] = "Allocate" });
        var mapped = Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM Campaign_{pid}_Mapping WHERE Campaign_Id = {campaign}"));
        Assert.Contains(mapped + " Records Allocated to dmagent", site.Html);
        Assert.Equal(mapped, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM Campaign_{pid}_Mapping WHERE Agent_Id = 'dmagent'")));
    }

    [Fact]
    public void MakesANewCallingBatchOfTheTickedRecords()
    {
        var (pid, campaign) = Process();
        var name = "batch" + DateTime.Now.Ticks;
        var site = Part011Tests.Admin();
        site.Get("cp/DataManagement.aspx");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString() }, "ddlCampaign");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString(), ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" });
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["ddlCampaign"] = campaign.ToString(), ["GridView1$ctl02$SelectAll"] = "on", ["txtNewFileName"] = name + ".csv", ["btnFileName_Ok"] = "Ok" });
        Assert.Contains("1 record(s) processed successfuly.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar($"SELECT COUNT(*) FROM Campaign_{pid}_Mapping JOIN File_{pid}_Master ON Campaign_{pid}_Mapping.File_Id = File_{pid}_Master.File_Id WHERE File_Name = '{name}.xls'")));
    }

    [Fact]
    public void SearchWithoutACampaignIsRefused()
    {
        var (pid, _) = Process();
        var site = Part011Tests.Admin();
        site.Get("cp/DataManagement.aspx");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString() }, "ddlProcessName");
        site.PostBack(new() { ["ddlProcessName"] = pid.ToString(), ["imgBtnSearch.x"] = "2", ["imgBtnSearch.y"] = "2" });
        Assert.Contains("Campaign name required.", site.Html);
    }
}
