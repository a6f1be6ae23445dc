using System.Data.SqlClient;
using Xunit;

// 372_part: aftersavecyratix.aspx (its aftersavecyratix.aspx.cs, built as its own page beside 524's
// AfterSaveBelriRix): a process 1 customer whose latest call is "Client Confirmed" is handed to the partner's CRM
// (setting CyratixCrmUrl) with the agent; any other status is only shown.
[Collection("Outside")]
public class Part372Tests
{
    [Fact]
    public void ConfirmedClientIsHandedToTheCrm()
    {
        Part011Tests.Process1Tables();
        foreach (var c in new[] { "First_Name", "Last_Name", "Mobile_No", "Email", "Address", "Country", "State", "District", "City", "Area", "Pincode", "Calling_Product", "Model", "Device_Amt", "Rental", "Rent_Payment_Type", "Installation_Charges", "Customer_Type", "Company" })
            Part092Tests.Table("Process_1_Master", c + " varchar(80)");
        var phone = "95" + Random.Shared.Next(10000000, 99999999);
        int confirmed = 0, other = 0;
        foreach (var (status, name) in new[] { ("Client Confirmed", "Asha"), ("Not Interested", "Bina") })
        {
            var id = Convert.ToInt32(Site.Scalar("INSERT INTO Process_1_Master (Phone_No, First_Name, City, Company) VALUES (@p, @n, 'Pune', 'A&B'); SELECT SCOPE_IDENTITY()", new SqlParameter("@p", phone), new SqlParameter("@n", name)));
            Site.Query("INSERT INTO Process_1_Log (Master_Id, Agent_Name, CallStatus, Start_Time) VALUES (@m, 'agent1', @s, GETDATE())", new SqlParameter("@m", id), new SqlParameter("@s", status));
            if (name == "Asha") confirmed = id; else other = id;
        }
        using var crm = new Outside("Lead Added");

        Assert.StartsWith("Not Interested<", new Site().Get("aftersavecyratix.aspx?MasterId=" + other));
        Assert.Empty(crm.Requests);
        Assert.StartsWith("Lead Added<", new Site().Get("aftersavecyratix.aspx?MasterId=" + confirmed));
        var path = Assert.Single(crm.Requests).Path;
        Assert.StartsWith($"/crm/sancrm.php?firstname=Asha&lastname=&phone={phone}&mobile=&email=", path);
        Assert.EndsWith("&city=Pune&area=&pincode=&callingproduct=&devicemodel=&deviceamt=&rentamt=&paymenttype=&installationcharges=&customertype=&telecaller=agent1&CompanyName=A%26B", path);
    }
}
