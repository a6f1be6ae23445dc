using System.Data.SqlClient;
using Xunit;

// 077_part: the CallTransfer members that the built call page lacks (077_part/src/calltransfer.SubDialAndSave.aspx.cs). Its page
// methods run without the agent's session: the extension's recording file name (RefreshFileName) and the farmer's
// details from the co-operative portal (PelrotorKissanDetails, CoopGrievancesUrl) with his panchayat's district lists
// from process 2. The buttons (WhatsApp, the sub-number dial) need an agent session, which the licence check stops.
[Collection("Outside")]
public class Part077Tests
{
    [Fact]
    public void RefreshFileNameGivesTheExtensionsRecordingFileUnlessNumbersAreHidden()
    {
        var ext = "77" + Random.Shared.Next(100, 999);
        Site.Query("DELETE FROM Admin_Extention_Master WHERE Extention_No = @e; INSERT INTO Admin_Extention_Master (Extention_No, Rec_File_Name) VALUES (@e, 'rec077.wav')", new SqlParameter("@e", ext));
        var site = new Site();
        Assert.Equal("{\"d\":\"\\u003cb\\u003eRecording File Name :\\u003cb\\u003erec077.wav\"}", site.PostJson("CallTransfer.aspx/RefreshFileName", "{\"Hide_Phone_No\":false,\"Ext_No\":\"" + ext + "\"}"));
        Assert.Equal("{\"d\":\"\"}", site.PostJson("CallTransfer.aspx/RefreshFileName", "{\"Hide_Phone_No\":true,\"Ext_No\":\"" + ext + "\"}"));
    }

    [Fact]
    public void FarmerDetailsComeFromThePortalWithHisPanchayatsLists()
    {
        Part092Tests.Process2Tables("PanchayatName,DistName,BlockName,PanchayatCode,MobileNo");
        var code = "P" + Random.Shared.Next(10000, 99999);
        Site.Query("INSERT INTO Process_2_Master (PanchayatName, DistName, BlockName, PanchayatCode, Name, MobileNo, Email) VALUES ('Rampur', 'Patna', 'Danapur', @c, 'Office', '9800007701', 'o@x.in')", new SqlParameter("@c", code));
        using var portal = new Outside($"<Farmer><lstFarmer><FarmerDetails><PanchayatCode>{code}</PanchayatCode><FarmerName>Ram</FarmerName><FarmerFatherName>Shyam</FarmerFatherName></FarmerDetails></lstFarmer></Farmer>");
        var reply = new Site().PostJson("CallTransfer.aspx/PelrotorKissanDetails", "{\"KisanID\":\"K77\"}");
        Assert.StartsWith("/brfsy/coopgrivances.asmx/GetFarmerDetails?", portal.Requests[0].Path);
        Assert.EndsWith("&RegistrationNo=K77", portal.Requests[0].Path);
        Assert.Contains("\\\"DistName\\\":\\\"Patna\\\",\\\"BlockName\\\":\\\"Danapur\\\",\\\"PanchayatName\\\":\\\"Rampur\\\"", reply);
        Assert.Contains("\\\"FarmerName\\\":\\\"Ram\\\"", reply);
    }
}
