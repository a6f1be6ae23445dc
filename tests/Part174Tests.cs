using System.Data.SqlClient;
using Xunit;

// TemplateMaster.aspx: the SMS/WhatsApp template master (add, save; a template used by an SMS disposition can't be deleted).
public class Part174Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site AddTemplate(string name)
    {
        var site = Part043Tests.SignedInAdmin();
        site.Get("TemplateMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "TabContainer1$TabPanel1$Template_Name"] = name, [P + "TabContainer1$TabPanel1$Template_Text"] = "Dear customer, your ticket is open",
            [P + "TabContainer1$TabPanel1$Max_Length"] = "160", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        return site;
    }

    [Fact]
    public void AddedTemplateIsStored()
    {
        var name = "Tp" + Guid.NewGuid().ToString("N")[..8];
        var site = AddTemplate(name);
        Assert.Contains("Record saved sucessfully", site.Html);
        var row = Site.Query("SELECT Template_Text, Max_Length FROM Template_Master WHERE Template_Name = @n", new SqlParameter("@n", name)).Rows[0];
        Assert.Equal("Dear customer, your ticket is open", row[0]);
        Assert.Equal(160, Convert.ToInt32(row[1]));
    }

    [Fact]
    public void TemplateInUseIsNotDeleted()
    {
        var name = "Tp" + Guid.NewGuid().ToString("N")[..8];
        var site = AddTemplate(name);
        var id = Site.Scalar("SELECT Template_Id FROM Template_Master WHERE Template_Name = @n", new SqlParameter("@n", name));
        Site.Query("INSERT INTO SMS_Disposition (Template_Id) VALUES (@t)", new SqlParameter("@t", id));
        site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
        Assert.Contains("t Delete this Template, It is used in Process Master(SMS)", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM Template_Master WHERE Template_Name = @n", new SqlParameter("@n", name))));
    }
}
