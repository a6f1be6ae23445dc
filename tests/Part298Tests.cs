using Xunit;

// 298_part: QA/QA_Admin_Setup_Master.aspx (QA_Admin_Setup_Master), the QA settings row.
public class Part298Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void SavingStoresTheSettingsRow()
    {
        var saved = Site.Query("SELECT * FROM QA_Setup_Master");
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.Get("QA/QA_Admin_Setup_Master.aspx");
            site.PostBack(new() { [P + "chkintl"] = "on", [P + "chkHidePhone"] = "on", [P + "rating"] = "rbyes", [P + "btnsave"] = "Save" });
            Assert.Contains("Record saved sucessfully!!", site.Html);
            var row = Site.Query("SELECT is_show_tl_header, HidePhone, is_show_tl_dash, rating_selection, COUNT(*) OVER () n FROM QA_Setup_Master").Rows[0];
            Assert.Equal((true, true, false, "Yes", 1L), ((bool)row[0], (bool)row[1], (bool)row[2], row[3].ToString(), Convert.ToInt64(row[4])));
        }
        finally
        {
            Site.Query("DELETE FROM QA_Setup_Master");
            foreach (System.Data.DataRow r in saved.Rows)
                Site.Query("INSERT INTO QA_Setup_Master (recording_type, disposition, is_show_tl_dash, is_show_tl_header, show_report, is_showreport_weekwise, upload_recording, rating_selection, is_showlogic, HidePhone, HideWrongDisp) VALUES (@a,@b,@c,@d,@e,@f,@g,@h,@i,@j,@k)",
                    new System.Data.SqlClient.SqlParameter("@a", r["recording_type"]), new("@b", r["disposition"]), new("@c", r["is_show_tl_dash"]), new("@d", r["is_show_tl_header"]), new("@e", r["show_report"]), new("@f", r["is_showreport_weekwise"]), new("@g", r["upload_recording"]), new("@h", r["rating_selection"]), new("@i", r["is_showlogic"]), new("@j", r["HidePhone"]), new("@k", r["HideWrongDisp"]));
        }
    }
}
