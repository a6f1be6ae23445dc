using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// DND.aspx: flags a campaign's contacts whose numbers stand in the DND registry (Opstype A) and clears those removed (D).
public class Part210Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void RegistryNumbersOfTheChosenFileAreFlagged()
    {
        var site = Part011Tests.Admin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        Site.Query("IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'Test_DND_Registry') CREATE TABLE Test_DND_Registry (Mobile varchar(16), Opstype char(1))");
        Site.Query("INSERT INTO Test_DND_Registry (Mobile, Opstype) VALUES ('9700000001', 'A'), ('9700000002', 'D'); UPDATE Company_Setup SET DND_Table_Name = 'Test_DND_Registry', DND_Phone_No_Field_Name = 'Mobile'");
        int cid = Convert.ToInt32(Site.Scalar("INSERT INTO Campaign_Master (Campaign_Name, Process_Id, Status) VALUES (@n, @p, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "C" + pid), new SqlParameter("@p", pid)));
        int file = Convert.ToInt32(Site.Scalar($"INSERT INTO File_{pid}_Master (File_Name, isActive, Mark_For_Deletion) VALUES ('d.csv', 0, 0); SELECT SCOPE_IDENTITY()"));
        Site.Query($@"INSERT INTO Process_{pid}_Master (Phone_No, SAN_DNC) VALUES ('9700000001', 0), ('9700000002', 1), ('9700000003', 0)
            INSERT INTO Campaign_{pid}_Mapping (Campaign_Id, Customer_Id, File_Id, Dialed, Do_Not_Call) SELECT {cid}, Master_Id, {file}, 0, SAN_DNC FROM Process_{pid}_Master");

        site.Get("DND.aspx");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString() }, P + "Process_Name");
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "sCampaign_Name"] = cid.ToString(), [P + "imgBtnSearch.x"] = "2", [P + "imgBtnSearch.y"] = "2" });
        var box = Regex.Match(site.Html, @"name=""([^""]*isSelect)""").Groups[1].Value;
        site.PostBack(new() { [P + "Process_Name"] = pid.ToString(), [P + "sCampaign_Name"] = cid.ToString(), [box] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record(s) Affected.", site.Html);
        var flags = Site.Query($"SELECT Phone_No, SAN_DNC, Do_Not_Call FROM Process_{pid}_Master JOIN Campaign_{pid}_Mapping ON Master_Id = Customer_Id ORDER BY Phone_No");
        Assert.Equal(new[] { "9700000001:True:True", "9700000002:False:False", "9700000003:False:False" },
            flags.Rows.Cast<System.Data.DataRow>().Select(r => r[0] + ":" + r[1] + ":" + r[2]));
    }
}
