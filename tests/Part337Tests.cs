using System.Data.SqlClient;
using Xunit;

// 337_part: aftersavepctech.aspx (its aftersavepctech.aspx.cs, built as its own page beside 524's AfterSaveBelriRix):
// the rating page shows the rated customer of the given process (name, phone, Client_Id) for a rating of 1 to 5,
// and closes itself for any other rating.
public class Part337Tests
{
    [Fact]
    public void ShowsTheRatedCustomer()
    {
        var pid = Convert.ToInt32(Site.Scalar("INSERT INTO Process (Process_Name) VALUES (@n); SELECT SCOPE_IDENTITY()", new SqlParameter("@n", "P337_" + Random.Shared.Next(100000, 999999))));
        Site.Query($"CREATE TABLE Process_{pid}_Master (Master_Id int IDENTITY(1,1) PRIMARY KEY, Customer_Name varchar(50), Phone_No varchar(16), Client_Id varchar(20))");
        var id = Site.Scalar($"INSERT INTO Process_{pid}_Master (Customer_Name, Phone_No, Client_Id) VALUES ('Kiran', '9822200001', 'CL-7'); SELECT SCOPE_IDENTITY()");
        var site = new Site();
        var html = site.Get($"aftersavepctech.aspx?MasterId={id}&Pid={pid}&Rating=4");
        Assert.Contains("<span id=\"Label1\">Kiran</span><span id=\"Label2\">9822200001</span><span id=\"Client_Id\">CL-7</span>", html);
        html = site.Get($"aftersavepctech.aspx?MasterId={id}&Pid={pid}&Rating=9");
        Assert.Contains("<span id=\"Label1\"></span>", html);
        Assert.Contains("this.close();", html);
    }
}
