// Stand-in for the Chilkat .NET component (ChilkatDotNet4x): its SMTP mail and HTTP request classes as this site calls them, sending over System.Net.Mail and HttpWebRequest; UnlockComponent refuses (no unlock code is made for it), and after that refusal each call fails with the reason in LastErrorText, as the library's do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Text;
using System.Web;

namespace Chilkat
{
    /// <summary>The refused unlock: no unlock code is made for this stand-in.</summary>
    static class Unlock
    {
        internal const string Refused = "UnlockComponent: the unlock code is not valid; the component stays locked.";
        internal const string Locked = "The component is not unlocked: UnlockComponent was refused, so this call fails.";
    }

    /// <summary>An e-mail to be sent by <see cref="MailMan"/>.</summary>
    public class Email
    {
        internal readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        internal readonly List<MailAddress> To = new List<MailAddress>();
        internal readonly List<MailAddress> CC = new List<MailAddress>();
        internal readonly List<MailAddress> Bcc = new List<MailAddress>();
        internal readonly List<string> Attachments = new List<string>();
        internal string HtmlBody;

        public string Subject { get; set; } = "";
        public string Body { get; set; } = "";
        public string FromAddress { get; set; } = "";
        public string FromName { get; set; } = "";

        /// <summary>The sender as "Name &lt;address&gt;" or a bare address.</summary>
        public string From
        {
            get => string.IsNullOrEmpty(FromName) ? FromAddress : new MailAddress(FromAddress, FromName).ToString();
            set { var a = new MailAddress(value); FromAddress = a.Address; FromName = a.DisplayName; }
        }

        public void AddHeaderField(string name, string value) => Headers.Add(new KeyValuePair<string, string>(name, value));
        public void SetHtmlBody(string html) => HtmlBody = html;

        public bool AddTo(string friendlyName, string emailAddress)
        {
            To.Add(new MailAddress(emailAddress.Trim(), friendlyName));
            return true;
        }

        public bool AddCC(string friendlyName, string emailAddress)
        {
            CC.Add(new MailAddress(emailAddress.Trim(), friendlyName));
            return true;
        }

        public bool AddBcc(string friendlyName, string emailAddress)
        {
            Bcc.Add(new MailAddress(emailAddress.Trim(), friendlyName));
            return true;
        }

        public bool AddFileAttachment(string path)
        {
            if (!File.Exists(path)) return false;
            Attachments.Add(path);
            return true;
        }
    }

    /// <summary>Sends e-mail through an SMTP server.</summary>
    public class MailMan : IDisposable
    {
        public string SmtpHost { get; set; } = "";
        public int SmtpPort { get; set; } = 25;
        public string SmtpUsername { get; set; } = "";
        public string SmtpPassword { get; set; } = "";
        public bool SmtpSsl { get; set; }
        public bool StartTLS { get; set; }
        /// <summary>Seconds.</summary>
        public int ConnectTimeout { get; set; } = 30;
        public string LastErrorText { get; private set; } = "";
        bool locked;

        public bool UnlockComponent(string unlockCode)
        {
            locked = true;
            LastErrorText = Unlock.Refused;
            return false;
        }

        public bool SendEmail(Email email)
        {
            if (locked)
            {
                LastErrorText = Unlock.Locked;
                return false;
            }
            try
            {
                using (var m = new MailMessage())
                using (var smtp = new SmtpClient(SmtpHost, SmtpPort))
                {
                    m.From = new MailAddress(email.FromAddress, email.FromName);
                    foreach (var a in email.To) m.To.Add(a);
                    foreach (var a in email.CC) m.CC.Add(a);
                    foreach (var a in email.Bcc) m.Bcc.Add(a);
                    m.Subject = email.Subject;
                    m.IsBodyHtml = email.HtmlBody != null;
                    m.Body = email.HtmlBody ?? email.Body;
                    foreach (var h in email.Headers) m.Headers.Add(h.Key, h.Value);
                    foreach (var path in email.Attachments) m.Attachments.Add(new Attachment(path));
                    // SmtpClient speaks STARTTLS only, so an implicit-SSL setting is sent the same way.
                    smtp.EnableSsl = SmtpSsl || StartTLS;
                    smtp.Timeout = ConnectTimeout * 1000;
                    if (!string.IsNullOrEmpty(SmtpUsername)) smtp.Credentials = new NetworkCredential(SmtpUsername, SmtpPassword);
                    smtp.Send(m);
                }
                LastErrorText = "";
                return true;
            }
            catch (Exception ex)
            {
                LastErrorText = ex.ToString();
                return false;
            }
        }

        /// <summary>Each send opens and closes its own connection, so there is none to close.</summary>
        public bool CloseSmtpConnection() => true;

        public void Dispose() { }
    }

    /// <summary>A request for <see cref="Http.SynchronousRequest"/>: verb, path, headers and form parameters.</summary>
    public class HttpRequest
    {
        internal readonly List<KeyValuePair<string, string>> Headers = new List<KeyValuePair<string, string>>();
        internal readonly List<KeyValuePair<string, string>> Params = new List<KeyValuePair<string, string>>();

        public string HttpVerb { get; set; } = "GET";
        public string Path { get; set; } = "/";
        public string ContentType { get; set; } = "application/x-www-form-urlencoded";

        public void AddHeader(string name, string value) => Headers.Add(new KeyValuePair<string, string>(name, value));
        public void AddParam(string name, string value) => Params.Add(new KeyValuePair<string, string>(name, value ?? ""));
    }

    public class HttpResponse
    {
        public int StatusCode { get; internal set; }
    }

    public class Http
    {
        public bool LastMethodSuccess { get; private set; }
        public string LastErrorText { get; private set; } = "";
        bool locked;

        public bool UnlockComponent(string unlockCode)
        {
            locked = true;
            LastMethodSuccess = false;
            LastErrorText = Unlock.Refused;
            return false;
        }

        /// <summary>Sends <paramref name="req"/> to domain:port (TLS when <paramref name="ssl"/>), its parameters as a
        /// multipart or url-encoded form body for POST/PUT, else in the query string. Null on failure.</summary>
        public HttpResponse SynchronousRequest(string domain, int port, bool ssl, HttpRequest req)
        {
            LastMethodSuccess = false;
            if (locked)
            {
                LastErrorText = Unlock.Locked;
                return null;
            }
            try
            {
                bool hasBody = req.HttpVerb == "POST" || req.HttpVerb == "PUT";
                string query = "";
                foreach (var p in req.Params) query += (query == "" ? "" : "&") + HttpUtility.UrlEncode(p.Key) + "=" + HttpUtility.UrlEncode(p.Value);
                var uri = new UriBuilder(ssl ? "https" : "http", domain, port, req.Path) { Query = hasBody ? "" : query }.Uri;
                var web = (HttpWebRequest)WebRequest.Create(uri);
                web.Method = req.HttpVerb;
                foreach (var h in req.Headers)
                {
                    if (string.Equals(h.Key, "Expect", StringComparison.OrdinalIgnoreCase)) web.ServicePoint.Expect100Continue = h.Value.Contains("100-continue");
                    else web.Headers[h.Key] = h.Value;
                }
                if (hasBody)
                {
                    byte[] body;
                    if (req.ContentType.StartsWith("multipart/form-data", StringComparison.OrdinalIgnoreCase))
                    {
                        string boundary = "------------" + Guid.NewGuid().ToString("N");
                        var sb = new StringBuilder();
                        foreach (var p in req.Params)
                            sb.Append("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + p.Key + "\"\r\n\r\n" + p.Value + "\r\n");
                        sb.Append("--" + boundary + "--\r\n");
                        web.ContentType = "multipart/form-data; boundary=" + boundary;
                        body = Encoding.UTF8.GetBytes(sb.ToString());
                    }
                    else
                    {
                        web.ContentType = req.ContentType;
                        body = Encoding.UTF8.GetBytes(query);
                    }
                    using (var s = web.GetRequestStream()) s.Write(body, 0, body.Length);
                }
                HttpWebResponse resp;
                try { resp = (HttpWebResponse)web.GetResponse(); }
                catch (WebException ex) when (ex.Response is HttpWebResponse r) { resp = r; }
                using (resp)
                {
                    LastMethodSuccess = true;
                    LastErrorText = "";
                    return new HttpResponse { StatusCode = (int)resp.StatusCode };
                }
            }
            catch (Exception ex)
            {
                LastErrorText = ex.ToString();
                return null;
            }
        }
    }
}
