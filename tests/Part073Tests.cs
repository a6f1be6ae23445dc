using Xunit;

// 073_part: fileUpload.asmx, UploadFiles: the files of a chat message are stored under WAAttachment/<session id> and their
// links handed back; a session id that leads out of that folder is refused.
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
}
