using System.Data.SqlClient;
using Xunit;

// 416_part: zallaLix/Zallalix.aspx looks an incoming caller up in the employee API and saves the employee's details
// on his record in process 1 (as the code names it), logging the API's answer.
[Collection("Outside")]
public class Part416Tests
{
    [Fact]
    public void SavesTheCallersEmployeeDetails()
    {
        Part011Tests.Process1Tables("Dept,Desig,Employee_Code,Employee_Name,Fathers_Name");
        var phone = "98" + Random.Shared.Next(10000000, 99999999);
        var stored = new string(phone.Select(c => (char)('9' - (c - '0'))).ToArray());
        using var api = new Outside("<Response><Result><Employee><Empcode>E416</Empcode><Empname>Ravi</Empname><Dept>HR</Dept><Desig>Clerk</Desig><Fathername>Mohan</Fathername></Employee></Result></Response>");
        var html = new Site().Get("zallaLix/Zallalix.aspx?PhoneNo=" + phone);
        Assert.Equal("/EmpApi/Api/Employee/GetMobileNo/" + stored, api.Requests.Single().Path);
        var row = Site.Query("SELECT Master_Id, Employee_Code, Employee_Name, Dept, Desig, Fathers_Name FROM Process_1_Master WHERE Phone_No = @p", new SqlParameter("@p", stored)).Rows[0];
        Assert.Equal(new object[] { "E416", "Ravi", "HR", "Clerk", "Mohan" }, row.ItemArray.Skip(1).ToArray());
        Assert.Contains("id=\"lblMasterId\">" + row[0] + "<", html);
        Assert.Contains("<Empcode>E416</Empcode>", Convert.ToString(Site.Scalar("SELECT Response FROM ZallaLix_API_LOG WHERE PhoneNo = @p", new SqlParameter("@p", stored))));
    }
}
