using System.Data.SqlClient;
using Xunit;

// 146_part: QA/QualityPageMaster.aspx, which gives a process its QA page: the QA settings (QA_Page_Master1), the audit
// questions (QA_Page_Master) and the QA columns of the process's call log (QA_column_add).
public class Part146Tests
{
    const string P = "ctl00$ContentPlaceHolder1$", Row = P + "GvAuditForm$ctl02$";

    [Fact]
    public void SavingAProcessGivesItItsQuestionsAndQAColumns()
    {
        if (Site.Scalar("SELECT 1 FROM QA_Parameter_Master WHERE parameter_Name = 'Opening'") == null)
            Site.Query("INSERT INTO QA_Parameter_Master (parameter_Name, Order_By) VALUES ('Opening', 1)");
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "Q" + Guid.NewGuid().ToString("N")[..10]);
        site.Get("QA/QualityPageMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        var form = new Dictionary<string, string> { [P + "Process_Name"] = pid.ToString(), [P + "txtQAID"] = "QA-7", [P + "txtdate"] = "01/12/2026",
            [Row + "parameter_Name"] = "--Select--", [Row + "status"] = "Fatal", [Row + "Question"] = "Greeted the caller?", [Row + "Weightage"] = "10",
            [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" };
        site.PostBack(form);
        Assert.Contains("Parameter Name is Required.", site.Html);

        form[Row + "parameter_Name"] = "Opening";
        site.PostBack(form);
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var p = new SqlParameter("@p", pid);
        Assert.Equal(new DateTime(2026, 12, 1), Site.Scalar("SELECT QA_Start_Date FROM QA_Page_Master1 WHERE Process_id = @p AND QAProcess_ID = 'QA-7'", p));
        var q = Site.Query("SELECT parameter_Name, status, Question, Weightage FROM QA_Page_Master WHERE Process_id = @p", new SqlParameter("@p", pid)).Rows[0];
        Assert.Equal(("Opening", "Fatal", "Greeted the caller?", 10m), ((string)q[0], (string)q[1], (string)q[2], (decimal)q[3]));
        Assert.NotNull(Site.Scalar("SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @t AND COLUMN_NAME = 'QA_Disposition'", new SqlParameter("@t", $"Process_{pid}_Log")));

        // The logic tab (shown when QA_Setup_Master.is_showlogic is set): the QA disposition a call gets after so many attempts.
        // The settings row made here is taken out again: the setup page (Part298Tests) can't read its NULL bits.
        bool made = Site.Scalar("SELECT 1 FROM QA_Setup_Master WHERE is_showlogic = 1") == null;
        if (made) Site.Query("INSERT INTO QA_Setup_Master (is_showlogic) VALUES (1)");
        try
        {
            Site.Query("INSERT INTO CallStatus (Pid, Call_Status, Sub_Dispositions) VALUES (@p, 'Interested', 'Hot,Warm')", new SqlParameter("@p", pid));
            site.Get("QA/QualityPageMaster.aspx");
            site.PostBack(new() { [P + "searchProcess_name"] = pid.ToString() }, P + "searchProcess_name");
            site.PostBack(new() { ["__EVENTARGUMENT"] = "1" }, P + "TabContainer1");
            const string L = P + "Gridview1$ctl02$";
            site.PostBack(new() { [L + "ddldispo"] = "Interested" }, L + "ddldispo");
            Assert.Contains("<option value=\"Warm\">Warm</option>", site.Html);
            foreach (var f in new[] { "parameter_Name", "status", "Question", "Weightage" }) form.Remove(Row + f);
            form[P + "ddlqadisposition"] = "Quality Rework"; form[P + "txtmaxattmp"] = "3";
            form[L + "TextBox1"] = "2"; form[L + "ddldispo"] = "Interested"; form[L + "ddlsub"] = "Warm"; form[L + "DropDownList2"] = "TL Call";
            site.PostBack(form);
            Assert.Contains("Record saved sucessfully!!", site.Html);
            var l = Site.Query("SELECT QA_Disposition, Max_Attemp, Max_Count, SubDisposition, TL_Disposition FROM QA_Process_Logic WHERE pid = @p", new SqlParameter("@p", pid)).Rows[0];
            Assert.Equal("Quality Rework|3|2|Warm|TL Call", string.Join("|", l.ItemArray));
        }
        finally { if (made) Site.Query("DELETE FROM QA_Setup_Master WHERE is_showlogic = 1 AND is_show_tl_dash IS NULL"); }
    }
}
