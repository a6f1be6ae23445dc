// The soft-phone request body that AgentConsole.AddSoftPhone posts: the agent's extension.
public class CallerId
{
    public string callerid { get; set; }

    public CallerId(string extentionNo)
    {
        callerid = extentionNo;
    }
}
