using Xunit;
using System.Net;

// An outside HTTP service the site calls (push, CRM, portal, gateways), listening on 127.0.0.1:8091 as web.config names
// it, or on the prefix given for a setting that names another port: answers each request with the given JSON (and
// status), its length given as services give it, and keeps what it was sent.
[CollectionDefinition("Outside", DisableParallelization = true)]
public class OutsideCollection { }

public sealed class Outside : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly List<(string Method, string Path, WebHeaderCollection Headers, string Body)> Requests = new();

    public Outside(string json, string prefix = "http://127.0.0.1:8091/", int status = 200)
    {
        listener.Prefixes.Add(prefix);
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
                c.Response.StatusCode = status;
                c.Response.ContentType = "application/json";
                c.Response.ContentLength64 = bytes.Length;
                c.Response.OutputStream.Write(bytes);
                c.Response.Close();
            }
        });
    }

    public void Dispose() => listener.Close();
}

// An outside mail server on 127.0.0.1:2525, the SMTP port of the tests' mail accounts: takes each mail and keeps its
// envelope and text.
public sealed class Smtp : IDisposable
{
    readonly System.Net.Sockets.TcpListener listener = new(IPAddress.Loopback, 2525);
    public readonly List<string> Mails = new();

    public Smtp()
    {
        listener.Start();
        Task.Run(() =>
        {
            while (true)
            {
                System.Net.Sockets.TcpClient client;
                try { client = listener.AcceptTcpClient(); } catch { return; }
                using (client)
                using (var reader = new StreamReader(client.GetStream()))
                using (var writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    var mail = new System.Text.StringBuilder();
                    writer.WriteLine("220 localhost");
                    for (string line; (line = reader.ReadLine()) != null && !line.StartsWith("QUIT", StringComparison.OrdinalIgnoreCase);)
                    {
                        mail.AppendLine(line);
                        if (!line.StartsWith("DATA", StringComparison.OrdinalIgnoreCase)) { writer.WriteLine("250 OK"); continue; }
                        writer.WriteLine("354 go on");
                        for (string text; (text = reader.ReadLine()) != null && text != ".";) mail.AppendLine(text);
                        lock (Mails) Mails.Add(mail.ToString());
                        writer.WriteLine("250 queued");
                    }
                    writer.WriteLine("221 bye");
                }
            }
        });
    }

    public void Dispose() => listener.Stop();
}
