using System.Data.SqlClient;
using Xunit;

// 567_part: AttendanceTypeMaster.aspx, the attendance types; only one type at a time is the "present" one.
public class Part567Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    static void Add(Site site, string name)
    {
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        site.PostBack(new() { [P + "Attendance_Type"] = name, [P + "Description"] = "d567", [P + "IsPresent"] = "on", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
    }

    [Fact]
    public void SavedTypeIsStoredAndTakesThePresentMarkFromTheOthers()
    {
        var a = "A" + Guid.NewGuid().ToString("N")[..8];
        var b = "B" + Guid.NewGuid().ToString("N")[..8];
        var present = Site.Query("SELECT Attendance_Type_Id FROM Attendance_Type_Master WHERE IsPresent = 1").Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToList();
        try
        {
            var site = Part043Tests.SignedInAdmin();
            site.Get("AttendanceTypeMaster.aspx");
            Add(site, a);
            Add(site, b);
            var rows = Site.Query("SELECT Attendance_Type, IsPresent, Attendance_Color, Type_Description FROM Attendance_Type_Master WHERE Attendance_Type IN (@a, @b) ORDER BY Attendance_Type", new SqlParameter("@a", a), new SqlParameter("@b", b)).Rows;
            Assert.Equal("False|FFFFFF|d567", rows[0][1] + "|" + rows[0][2] + "|" + rows[0][3]);
            Assert.True(Convert.ToBoolean(rows[1][1]));
        }
        finally
        {
            // The attendance screens' tests use the types there were: put them back.
            Site.Query("DELETE FROM Attendance_Type_Master WHERE Attendance_Type IN (@a, @b)", new SqlParameter("@a", a), new SqlParameter("@b", b));
            foreach (var id in present) Site.Query("UPDATE Attendance_Type_Master SET IsPresent = 1 WHERE Attendance_Type_Id = @i", new SqlParameter("@i", id));
        }
    }

    [Fact]
    public void AUserWithoutEditAndDeleteRightsChangesNoType()
    {
        var a = "0A" + Guid.NewGuid().ToString("N")[..8]; // first in the list, so the page opens on it
        Site.Query("INSERT INTO Attendance_Type_Master (Attendance_Type, Type_Description, IsPresent, IsAbsent, IsHalfDay) VALUES (@a, 'd567', 0, 0, 0)", new SqlParameter("@a", a));
        try
        {
            Part043Tests.SignedInAdmin().Get("AttendanceTypeMaster.aspx");
            var site = Part043Tests.SignedInWithRights("attendance567", "AttendanceTypeMaster.aspx", true, false, false);
            site.Get("AttendanceTypeMaster.aspx");
            Assert.Contains("value=\"" + a + "\"", site.Html);
            site.PostBack(new() { [P + "imgBtnDelete.x"] = "3", [P + "imgBtnDelete.y"] = "3" });
            Assert.Contains("Access Denied.", site.Html);
            site.PostBack(new() { [P + "Attendance_Type"] = a, [P + "Description"] = "changed", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
            Assert.Contains("Access Denied.", site.Html);
            Assert.Equal("d567", Site.Scalar("SELECT Type_Description FROM Attendance_Type_Master WHERE Attendance_Type = @a", new SqlParameter("@a", a)));
        }
        finally
        {
            Site.Query("DELETE FROM Attendance_Type_Master WHERE Attendance_Type = @a", new SqlParameter("@a", a));
        }
    }
}
