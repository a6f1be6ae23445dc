using System.Data.SqlClient;
using Xunit;

// 302_part: externalapi2.aspx (its externalapi.aspx.cs, a version of the external API that files the caller
// ?CallFrom= as a lead of process 1, built as its own page beside 006's ExternalAPI.aspx): where process 1 checks DNC,
// the number is first put to the DND service named in Company_Setup (DNDFilterRecords) and a DND number is filed
// as do-not-call.
[Collection("Outside")]
public class Part302Tests
{
    [Fact]
    public void ADndNumberIsFiledAsDoNotCall()
    {
        Part011Tests.Process1Tables();
        Part092Tests.Table("Process_1_Master", "SAN_DNC bit");
        var phone = "95" + Random.Shared.Next(10000000, 99999999);
        Site.Query("UPDATE Process SET Check_DNC = 1 WHERE Pid = 1; UPDATE Company_Setup SET SAN_API_EMAIL_ID = 'api@x.in', SAN_API_KEY = 'K302', SAN_DND_API = 'http://127.0.0.1:8091/dnd/check'");
        try
        {
            using var dnd = new Outside("{\"status\":\"Success\",\"msg\":\"ok\",\"phoneNoStatus\":[{\"no\":\"" + phone + "\",\"st\":\"1\"}]}");
            var site = new Site();
            Assert.Equal("{\"Code\":\"200\",\"Description\":\"success\"}", site.Get("externalapi2.aspx?CallFrom=91" + phone));
            Assert.Equal("{\"email\":\"api@x.in\",\"apiKey\":\"K302\",\"phoneNoList\":[\"" + phone + "\"]}", Assert.Single(dnd.Requests).Body);
            Assert.Equal("True|True|DND Number", string.Join("|", Site.Query("SELECT P.SAN_DNC, M.Do_Not_Call, M.Call_Again_Type FROM Campaign_1_Mapping M JOIN Process_1_Master P ON P.Master_Id = M.Customer_Id WHERE P.Phone_No = @p", new SqlParameter("@p", phone)).Rows[0].ItemArray));
            Assert.Equal("{\"Code\":\"1022\",\"Description\":\"Invalid Phone No.\"}", site.Get("externalapi2.aspx?CallFrom=98x"));
        }
        finally { Site.Query("UPDATE Process SET Check_DNC = 0 WHERE Pid = 1; UPDATE Company_Setup SET SAN_API_EMAIL_ID = NULL, SAN_API_KEY = NULL, SAN_DND_API = NULL"); }
    }
}
