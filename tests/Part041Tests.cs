using Xunit;

// 041_part: cp/CompanySetup.aspx, the company's settings saved to Company_Setup.
public class Part041Tests
{
    const string C = "ctl00$ContentPlaceHolder1$";

    static Site Save(Dictionary<string, string> fields)
    {
        var site = Part037Tests.SignInAdmin();
        site.Get("cp/CompanySetup.aspx");
        // A browser posts back the boxes shown checked (multi-login among them).
        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(site.Html, "<input[^>]*type=\"checkbox\"[^>]*>"))
            if (m.Value.Contains("checked=\"checked\""))
                fields.TryAdd(System.Text.RegularExpressions.Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value, "on");
        fields[C + "imgBtnSave.x"] = "5";
        fields[C + "imgBtnSave.y"] = "5";
        site.PostBack(fields);
        return site;
    }

    [Fact]
    public void SavesTheCompanySettings()
    {
        var name = (string)Site.Scalar("SELECT Company_Name FROM Company_Setup");
        try
        {
            var site = Save(new() { [C + "txtCompanyName"] = "Acme Calls", [C + "Max_Call_InQueue"] = "7" });
            Assert.Contains("Record Updated Sucessfully.", site.Html);
            var row = Site.Query("SELECT Company_Name, Max_Call_In_Queue FROM Company_Setup").Rows[0];
            Assert.Equal("Acme Calls", row[0]);
            Assert.Equal("7", Convert.ToString(row[1]));
        }
        finally { Save(new() { [C + "txtCompanyName"] = name }); }
    }

    [Fact]
    public void OtpSignInNeedsAnSmsApi()
    {
        var site = Save(new() { [C + "txtCompanyName"] = "Never Saved", [C + "Enable_Otp_Admin_Login"] = "on", [C + "Authentication_String"] = "" });
        Assert.Contains("Please enter SMS API for sending OTP.", site.Html);
        Assert.NotEqual("Never Saved", Site.Scalar("SELECT Company_Name FROM Company_Setup"));
    }
}
