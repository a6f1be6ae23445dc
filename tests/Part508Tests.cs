using Xunit;

// 508_part: Evladex/EvladexCustomUrl.aspx opens the IVR payment screen for a lead of process 1 that it finds.
public class Part508Tests
{
    [Fact]
    public void OpensThePaymentScreenForAKnownLead()
    {
        Part011Tests.Process1Tables();
        var phone = "9" + Random.Shared.Next(100000000, 999999999);
        var id = Convert.ToInt32(Site.Scalar($"INSERT INTO Process_1_Master (Phone_No, Customer_Name) VALUES ('{phone}', 'Ravi'); SELECT SCOPE_IDENTITY()"));
        Assert.Contains("window.open('https://203.0.113.10/sn/app/setup/ivr/ivrprocess.aspx?CRM=CTIRenewal", new Site().Get("Evladex/EvladexCustomUrl.aspx?MasterId=" + id));
        Assert.DoesNotContain("window.open", new Site().Get("Evladex/EvladexCustomUrl.aspx?MasterId=-" + id));
    }
}
