using Xunit;

// 073_part: fileUpload.asmx, UploadFiles: the files of a chat message are stored under WAAttachment/<session id> and their
// links handed back; a session id that leads out of that folder is refused. MyDataPage: a user without the right to open a
// page lands on unauthorize.aspx beside it, in a sub-folder too.
public class Part073Tests
{
    static string Upload(string session, params (string Name, string Text)[] files)
    {
        var form = new MultipartFormDataContent { { new StringContent(session), "sessionId" } };
        foreach (var f in files) form.Add(new ByteArrayContent(System.Text.Encoding.UTF8.GetBytes(f.Text)), "file" + f.Name, f.Name);
        return new Site().Post("fileUpload.asmx/UploadFiles", form);
    }

    [Fact]
    public void BothFilesOfAnUploadAreStored()
    {
        var session = "S" + Guid.NewGuid().ToString("N")[..10];
        var reply = Upload(session, ("a.txt", "first"), ("b.txt", "second"));
        Assert.Contains("\"Message\":\"101\"", reply);
        Assert.Contains($"WAAttachment##33##{session}##33##a.txt##SAN##", reply);
        Assert.Contains($"WAAttachment##33##{session}##33##b.txt##SAN##", reply);
        Assert.Equal("first", new Site().Get($"WAAttachment/{session}/a.txt"));
        Assert.Equal("second", new Site().Get($"WAAttachment/{session}/b.txt"));
    }

    [Fact]
    public void ASessionIdOutsideTheFolderIsRefused()
    {
        Assert.Contains("\"Error\":\"Invalid session id.\"", Upload("..\\up073", ("c.txt", "third")));
    }

    [Fact]
    public void AUserWithoutRightsLandsOnTheUnauthorizedPageInTheFolder()
    {
        Site.Query("IF NOT EXISTS (SELECT 1 FROM User_Master WHERE User_Name = 'norights073') INSERT INTO User_Master (User_Name, User_Pwd, Disable) SELECT 'norights073', User_Pwd, 0 FROM User_Master WHERE User_Name = 'admin'");
        var site = new Site();
        site.Get("Login.aspx");
        site.PostBack(new() { ["AdminUserName"] = "norights073", ["AdminPassword"] = "admin", ["imgBtnLoginAdmin.x"] = "5", ["imgBtnLoginAdmin.y"] = "5" });
        foreach (var page in new[] { "cp/TrunkMaster.aspx", "TMS/TMSActionMaster.aspx", "QA/QA_Agent_Master.aspx" })
        {
            site.Get(page);
            Assert.Equal("/" + page.Split('/')[0] + "/unauthorize.aspx", site.Address.AbsolutePath);
            Assert.Contains("You are not authorized to open this page.", site.Html);
        }
    }
}
