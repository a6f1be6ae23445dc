using System.Data.SqlClient;
using Xunit;

// 042_part: Registrationtimemaster.aspx, the admin screen of the registration times (VW_Registration_Time_Master).
public class Part042Tests
{
    const string P = Part043Tests.P;

    // Adds a record on the admin master screen with the given fields and saves it; the answer of the save.
    internal static string AddAndSave(Site admin, string page, Dictionary<string, string> fields)
    {
        admin.Get(page);
        admin.PostBack(new() { [P + "imgBtnAdd.x"] = "2", [P + "imgBtnAdd.y"] = "2" });
        var form = fields.ToDictionary(f => P + f.Key, f => f.Value);
        form[P + "imgBtnSave.x"] = form[P + "imgBtnSave.y"] = "2";
        return admin.PostBack(form);
    }

    [Fact]
    public void SavesATimeOnceOnly()
    {
        var time = "Slot " + Guid.NewGuid().ToString("N")[..6];
        var admin = Part043Tests.SignedInAdmin();
        Assert.Contains("Record saved sucessfully!!", AddAndSave(admin, "Registrationtimemaster.aspx", new() { ["RegistrationType"] = time }));
        Assert.Contains("Record already Exists.", AddAndSave(admin, "Registrationtimemaster.aspx", new() { ["RegistrationType"] = time }));
        Assert.Equal(1, Convert.ToInt32(Site.Scalar("SELECT COUNT(*) FROM VW_Registration_Time_Master WHERE Registration_Time = @t", new SqlParameter("@t", time))));
    }
}
