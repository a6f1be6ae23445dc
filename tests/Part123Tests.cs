using Xunit;

// QA/Parameters.aspx: the QA parameter master (headings of the quality form, their colours and order).
public class Part123Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static Site AddAndSave(string name)
    {
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "admin", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        site.Get("QA/Parameters.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "1", [P + "imgBtnAdd.y"] = "1" });
        site.PostBack(new() { [P + "imgBtnSave.x"] = "1", [P + "imgBtnSave.y"] = "1",
            [P + "txtparameter"] = name, [P + "txtorder"] = "3", [P + "TextBox1"] = "FFFFFF", [P + "TextBox2"] = "000080" });
        return site;
    }

    [Fact]
    public void AddedParameterIsSaved()
    {
        Site.Query("DELETE FROM QA_Parameter_Master WHERE parameter_Name = 'PART123 OPENING'");
        var site = AddAndSave("PART123 OPENING");
        Assert.Contains("Record saved sucessfully!!", site.Html);
        Assert.Equal("000080", Site.Scalar("SELECT BackGround_Color FROM QA_Parameter_Master WHERE parameter_Name = 'PART123 OPENING'"));
    }

    [Fact]
    public void ExistingNameIsRefused()
    {
        Site.Query("IF NOT EXISTS (SELECT parameter_id FROM QA_Parameter_Master WHERE parameter_Name = 'PART123 CLOSING') INSERT INTO QA_Parameter_Master (parameter_Name, Order_By) VALUES ('PART123 CLOSING', 9)");
        var site = AddAndSave("PART123 CLOSING");
        Assert.Contains("Parameter Name Already Exists.", site.Html);
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM QA_Parameter_Master WHERE parameter_Name = 'PART123 CLOSING'")));
    }
}
