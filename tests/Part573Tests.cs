using Xunit;

// 573_part: ChangePassword.aspx (ChangePasword), the agent's own password change. It reads the signed-in agent from
// the session, which the seed's missing licence keeps from being had here (the agent sign-in stops at the expired
// licence), so only the form can be opened.
public class Part573Tests
{
    [Fact]
    public void TheFormOpens()
    {
        var html = new Site().Get("ChangePassword.aspx");
        Assert.Contains("name=\"txtOldPassword\"", html);
        Assert.Contains("name=\"txtConfirmPassword\"", html);
    }
}
