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
        var site = Part043Tests.SignedInAdmin();
        site.Get("AttendanceTypeMaster.aspx");
        Add(site, a);
        Add(site, b);
        var rows = Site.Query("SELECT Attendance_Type, IsPresent, Attendance_Color, Type_Description FROM Attendance_Type_Master WHERE Attendance_Type IN (@a, @b) ORDER BY Attendance_Type", new SqlParameter("@a", a), new SqlParameter("@b", b)).Rows;
        Assert.Equal("False|FFFFFF|d567", rows[0][1] + "|" + rows[0][2] + "|" + rows[0][3]);
        Assert.True(Convert.ToBoolean(rows[1][1]));
    }
}
