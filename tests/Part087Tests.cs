using Xunit;

// Symeria/sendticketonwa.aspx: refuses a call without a TicketId.
public class Part087Tests
{
    [Fact]
    public void ATicketIdIsRequired()
    {
        Assert.Equal("TicketId required!", new Site().Get("Symeria/sendticketonwa.aspx").Trim());
        Assert.DoesNotContain("required", new Site().Get("Symeria/sendticketonwa.aspx?TicketId=7"));
    }
}
