using System.Net;
using Xunit;

// SoldaTo/dinstartsendsms.aspx: sends an SMS through the SMS gateway (DinstarSmsUrl, here a listener of the test).
public class Part019Tests
{
    // Answers one POST on the given prefix with the given body and hands back what was posted.
    public static Task<string> Gateway(string prefix, string answer)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        return Task.Run(() =>
        {
            var context = listener.GetContext();
            var body = new StreamReader(context.Request.InputStream).ReadToEnd();
            var bytes = System.Text.Encoding.UTF8.GetBytes(answer);
            context.Response.KeepAlive = false;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            listener.Stop();
            return body;
        });
    }

    [Fact]
    public void SendsTheNumberAndMessageToTheGatewayPorts()
    {
        var posted = Gateway("http://127.0.0.1:8091/api/", "{\"error_code\":202}");
        var html = new Site().Get("SoldaTo/dinstartsendsms.aspx?PhoneNo=9876543210&PortNo=1,%202&msg=Hello%20%22you%22");
        Assert.Contains("{\"error_code\":202}", html);
        Assert.Equal("{\"text\":\"#param#\",\"port\":[1,2],\"param\":[{\"number\":\"9876543210\",\"text_param\":[\"Hello \\\"you\\\"\"],\"user_id\":1}]}", posted.Result);
    }

    [Fact]
    public void PortThatIsNoNumberSendsNothing()
    {
        var html = new Site().Get("SoldaTo/dinstartsendsms.aspx?PhoneNo=9876543210&PortNo=1;2&msg=Hi");
        Assert.DoesNotContain("error_code", html);
    }
}
