using Xunit;

// 075_part: Attachements.aspx, the documents attached to a customer record of a process.
public class Part075Tests
{
    const string P = "ctl00$ContentPlaceHolder1$";

    [Fact]
    public void UploadStoresTheDocumentOnceADescription()
    {
        var site = Part043Tests.SignedInAdmin();
        int pid = Part074Tests.CreateProcess(site, "T" + Guid.NewGuid().ToString("N")[..10]);
        // Turning attachments on for the process creates its Process_<pid>_Attachement table.
        site.Get("cp/ProcessMaster.aspx?Id=" + pid);
        site.PostBack(new() { [P + "txtFontSize"] = "12", [P + "Enable_Attachment_Master"] = "on", [P + "imgBtnSave.x"] = "2", [P + "imgBtnSave.y"] = "2" });
        site.Get($"Attachements.aspx?ProcessId={pid}&MasterId=5");
        Assert.Contains("No Attachement founds!!", site.Html);
        var upload = new Dictionary<string, string> { ["Attachement_Description"] = "Id Proof", ["btnUpload"] = "Upload" };
        site.PostBackFile(upload, "Attachement_Path", "id.txt", "proof"u8.ToArray());
        Assert.Contains("Attachement uploaded successfully.", site.Html);
        site.PostBackFile(upload, "Attachement_Path", "id.txt", "proof"u8.ToArray());
        Assert.Contains("Id Proof already Exists.", site.Html);
        Assert.Equal($"~/Process_{pid}_Attachement/Id Proof-{pid}-5.txt", Site.Scalar($"SELECT Attachement_Path FROM Process_{pid}_Attachement WHERE Master_Id = 5"));
    }
}
