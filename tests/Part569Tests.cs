using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Xunit;

// 569_part: TMSLoginMaster.aspx, the ticketing sign-ins: a new sign-in (its password its name's hash) with the
// queues and ticket actions it is granted.
public class Part569Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void NewSignInIsStoredWithItsQueueAndActionRights()
    {
        var tag = Guid.NewGuid().ToString("N")[..8];
        var queue = Convert.ToInt32(Site.Scalar("INSERT INTO TMS_Queue_Master (Queue_Name, isActive) VALUES (@q, 1); SELECT SCOPE_IDENTITY()", new SqlParameter("@q", "Q" + tag)));
        var action = Convert.ToInt32(Site.Scalar("INSERT INTO TMS_Action_Master (Action_Name) VALUES (@a); SELECT SCOPE_IDENTITY()", new SqlParameter("@a", "A" + tag)));
        var site = Part043Tests.SignedInAdmin();
        site.Get("TMSLoginMaster.aspx");
        site.PostBack(new() { [P + "imgBtnAdd.x"] = "3", [P + "imgBtnAdd.y"] = "3" });
        // The page lists every queue and action (other tests' too, as many as there are then) and Save writes the new
        // sign-in's rights to each of them: the boxes ticked are those of the test's own queue's and action's rows, and
        // the checks read the sign-in's rights to those two only.
        string Box(string row, string box) => Regex.Match(site.Html, "<td>" + row + "</td>(?:(?!</tr>).)*?name=\"([^\"]*" + box + ")\"", RegexOptions.Singleline).Groups[1].Value;
        site.PostBack(new() { [P + "Login_Name"] = "L" + tag, [P + "Employee_Code"] = "E569", [P + "isActive"] = "on", [P + "Records_Per_Page"] = "25",
            [Box("Q" + tag, "Queue_View")] = "on", [Box("Q" + tag, "Queue_Edit")] = "on", [Box("A" + tag, "Action_View")] = "on", [P + "imgBtnSave.x"] = "3", [P + "imgBtnSave.y"] = "3" });
        Assert.Contains("Record saved sucessfully!!", site.Html);
        var login = Site.Query("SELECT Login_Id, Employee_Code, Records_Per_Page, isActive, Login_Password FROM TMS_Login_Master WHERE Login_Name = @n", new SqlParameter("@n", "L" + tag)).Rows[0];
        Assert.Equal("E569|25|True", login[1] + "|" + login[2] + "|" + login[3]);
        Assert.NotEqual("L" + tag, login[4]);
        var rights = Site.Query("SELECT Queue_View, Queue_Add, Queue_Edit FROM TMS_Agent_Queue_Master WHERE Agent_Id = @l AND Queue_Id = @q", new SqlParameter("@l", login[0]), new SqlParameter("@q", queue)).Rows[0];
        Assert.Equal("True|False|True", rights[0] + "|" + rights[1] + "|" + rights[2]);
        Assert.True(Convert.ToBoolean(Site.Scalar("SELECT Action_View FROM TMS_Action_Rights WHERE Agent_Id = @l AND Action_Id = @a", new SqlParameter("@l", login[0]), new SqlParameter("@a", action))));
    }
}
