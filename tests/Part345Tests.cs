using System.Data.SqlClient;
using Xunit;

// 345_part: ProcessSubMaster.aspx saves a sub master, its fields (Sub_Master_Details) and creates its table SubMaster<Spid>.
public class Part345Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SavingASubMasterCreatesItsTable()
    {
        var name = "S" + Guid.NewGuid().ToString("N")[..10];
        var site = Part043Tests.SignedInAdmin();
        site.Get("ProcessSubMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        site.PostBack(new(), P + "TabContainer1$TabPanel2$LinkButtonAddMasterTable");
        var row = P + "TabContainer1$TabPanel2$gvDetails$ctl02$";
        site.PostBack(new() { [P + "TabContainer1$TabPanel1$txtProcessSubName"] = name, [P + "TabContainer1$TabPanel1$ddlProcessName"] = Convert.ToString(Site.Scalar("SELECT MIN(Pid) FROM Process")),
            [row + "Field_Description"] = "Branch Code", [row + "Field_Name"] = "Branch Code", [row + "Field_Type"] = "Varchar", [row + "Field_Length"] = "20", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        int spid = Convert.ToInt32(Site.Scalar("SELECT Spid FROM Process_Sub_Master WHERE Process_Sub_Name = @n", new SqlParameter("@n", name)));
        Assert.Equal("Branch_Code", Site.Scalar("SELECT Field_Name FROM Sub_Master_Details WHERE Psid = @s", new SqlParameter("@s", spid)));
        Assert.Equal(0, Site.Query($"SELECT Phone_No, Branch_Code FROM SubMaster{spid}").Rows.Count);
    }
}
