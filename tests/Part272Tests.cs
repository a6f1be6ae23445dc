using Xunit;

// 272_part: the IVR transfer of CallTransfer.aspx (272_part/src/Calltransfer.IvrTransfer.aspx.cs, btncallARIAPi_Click), which writes
// the plan's offer row to ZENBEZA_IVR_Obritia and sends the agent's call to the PBX's ARI IVR (setting ZenbezaPbxApiUrl).
// It works on the agent's call, and the agent's sign-in stops at the expired licence, so the call page has no process.
public class Part272Tests
{
    [Fact]
    public void AgentStoppedAtTheLicenceFindsTheIvrTransferButtonOnTheCallPage()
    {
        var site = LoginTests.Agent();
        Assert.Contains("Your software has already expired", site.Html);

        site.Get("CallTransfer.aspx");

        Assert.Contains("Process Not Found !!", site.Html);
        Assert.Contains("name=\"btncallARIAPi\"", site.Html);
    }
}
