using Xunit;
using System.Net;

// An outside HTTP service the site calls (push, CRM, portal), listening on 127.0.0.1:8091 as web.config names it:
// answers each request with the given JSON and keeps what it was sent.
[CollectionDefinition("Outside", DisableParallelization = true)]
public class OutsideCollection { }

public sealed class Outside : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly List<(string Method, string Path, WebHeaderCollection Headers, string Body)> Requests = new();

    public Outside(string json)
    {
        listener.Prefixes.Add("http://127.0.0.1:8091/");
        listener.Start();
        Task.Run(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext c;
                try { c = listener.GetContext(); } catch { return; }
                var body = new StreamReader(c.Request.InputStream).ReadToEnd();
                lock (Requests) Requests.Add((c.Request.HttpMethod, c.Request.Url.PathAndQuery, (WebHeaderCollection)c.Request.Headers, body));
                var bytes = System.Text.Encoding.UTF8.GetBytes(json);
                c.Response.ContentType = "application/json";
                c.Response.OutputStream.Write(bytes);
                c.Response.Close();
            }
        });
    }

    public void Dispose() => listener.Close();
}
