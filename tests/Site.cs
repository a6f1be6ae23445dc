using System.Data;
using System.Data.SqlClient;
using System.Net;
using System.Text.RegularExpressions;

// The tests share one site and database (sign-in counts, extensions): they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

// A browser's session with the running site: cookies, and Web Forms post-backs that send back the page's
// hidden fields (__VIEWSTATE, __EVENTVALIDATION, ...) with the fields and the button or event target given.
public class Site
{
    public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
    public static readonly string Db = Environment.GetEnvironmentVariable("SQL_CONN") ?? "Data Source=127.0.0.1,1433;Initial Catalog=backend;User ID=sa;Password=sa;Pooling=false";
    readonly HttpClient http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = true });
    public string Html = "";
    // Customers' pages name their processes' tables (Process_4_Master, Process_9_Master, ...), which tests make by
    // hand: processes that the tests create on the process master get pids from 1001 on, clear of those.
    static Site()
    {
        if (Convert.ToInt32(Scalar("SELECT COUNT(*) FROM Process WHERE Pid >= 1000")) == 0)
            Query("SET IDENTITY_INSERT Process ON; INSERT INTO Process (Pid, Process_Name) VALUES (1000, 'Reserved'); SET IDENTITY_INSERT Process OFF; DELETE FROM Process WHERE Pid = 1000");
    }

    // A browser names itself; the admin master page reads Request.UserAgent.
    public Site() { http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0"); }
    public Uri Address;
    public string ContentType; // of the last answer

    public string Get(string path) => Send(new HttpRequestMessage(HttpMethod.Get, Url + "/" + path.TrimStart('/')));

    public string PostForm(string path, Dictionary<string, string> fields) =>
        Send(new HttpRequestMessage(HttpMethod.Post, Url + "/" + path.TrimStart('/')) { Content = new FormUrlEncodedContent(fields) });

    // A post as an API client sends it: the body as given, with the Authorization header where one is given.
    public string Post(string path, HttpContent content, string authorization = null)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, Url + "/" + path.TrimStart('/')) { Content = content };
        if (authorization != null) request.Headers.TryAddWithoutValidation("Authorization", authorization);
        return Send(request);
    }

    public string PostJson(string path, string json) =>
        Send(new HttpRequestMessage(HttpMethod.Post, Url + "/" + path.TrimStart('/')) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") });

    // Posts the current page back: its hidden fields, then the given fields; a button is a field "name" = "text",
    // an image button "name.x"/"name.y", a LinkButton or AutoPostBack an __EVENTTARGET.
    public string PostBack(Dictionary<string, string> fields, string eventTarget = "")
    {
        var form = Hidden(Html);
        form["__EVENTTARGET"] = eventTarget;
        foreach (var f in fields) form[f.Key] = f.Value;
        return Send(new HttpRequestMessage(HttpMethod.Post, Address) { Content = new FormUrlEncodedContent(form) });
    }

    // Posts the current page back as multipart/form-data, with one file in the given file input.
    public string PostBackFile(Dictionary<string, string> fields, string fileField, string fileName, byte[] content)
    {
        var form = Hidden(Html);
        foreach (var f in fields) form[f.Key] = f.Value;
        var body = new MultipartFormDataContent();
        foreach (var f in form) body.Add(new StringContent(f.Value), f.Key);
        body.Add(new ByteArrayContent(content), fileField, fileName);
        return Send(new HttpRequestMessage(HttpMethod.Post, Address) { Content = body });
    }

    // A 502, or a 500 "Thread was being aborted" (or a page's catch printing it first), is Mono's host failing on a thread abort left over from an earlier
    // Response.End/Redirect on that worker thread, not the page's answer: like a browser user, reload (a few times, as the
    // next thread may carry one too).
    string Send(HttpRequestMessage request)
    {
        var response = http.Send(request);
        var html = response.Content.ReadAsStringAsync().Result;
        for (int reload = 0; reload < 3 && (response.StatusCode == HttpStatusCode.BadGateway || (int)response.StatusCode == 500 && (html.Contains("Thread was being aborted") || html.Contains("Unable to reset abort")) || html.StartsWith("Thread was being aborted")); reload++)
        {
            response = http.Send(Copy(request));
            html = response.Content.ReadAsStringAsync().Result;
        }
        Address = response.RequestMessage.RequestUri;
        ContentType = response.Content.Headers.ContentType?.MediaType;
        return Html = html;
    }

    static HttpRequestMessage Copy(HttpRequestMessage request)
    {
        var copy = new HttpRequestMessage(request.Method, request.RequestUri);
        foreach (var h in request.Headers) copy.Headers.TryAddWithoutValidation(h.Key, h.Value);
        if (request.Content != null)
        {
            copy.Content = new ByteArrayContent(request.Content.ReadAsByteArrayAsync().Result);
            foreach (var h in request.Content.Headers) copy.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
        }
        return copy;
    }

    public static Dictionary<string, string> Hidden(string html)
    {
        var fields = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, "<input[^>]*type=\"hidden\"[^>]*>", RegexOptions.IgnoreCase))
        {
            var name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
            if (name != "") fields[name] = WebUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }
        return fields;
    }

    public static DataTable Query(string sql, params SqlParameter[] parameters)
    {
        using var con = new SqlConnection(Db);
        using var cmd = new SqlCommand(sql, con);
        cmd.Parameters.AddRange(parameters);
        var table = new DataTable();
        new SqlDataAdapter(cmd).Fill(table);
        return table;
    }

    // A table of the test's own under the name that a customer's page reads (Process_4_Master, Campaign_9_Mapping ...):
    // made anew, whatever an earlier test left under that name. Column definitions as CREATE TABLE takes them, in one
    // or more lists (a column named twice is made once); a bare name is a varchar(100). The identity goes on from the
    // old table's, so that ids kept in other tables (logs of earlier calls) name no new row.
    public static void Table(string name, params string[] columns)
    {
        var list = columns.SelectMany(c => Regex.Split(c, @",(?![^(]*\))")).Select(c => c.Trim()).Where(c => c != "")
            .DistinctBy(c => c.Split(' ')[0].ToLowerInvariant()).Select(c => c.Contains(' ') ? c : c + " varchar(100)").ToList();
        int i = list.FindIndex(c => c.Contains("IDENTITY(1,1)", StringComparison.OrdinalIgnoreCase));
        if (i >= 0)
        {
            var key = list[i].Split(' ')[0];
            var last = Scalar($"IF COL_LENGTH('{name}', '{key}') IS NOT NULL SELECT MAX({key}) FROM {name}");
            list[i] = Regex.Replace(list[i], @"IDENTITY\(1,1\)", $"IDENTITY({(last is null or DBNull ? 1 : Convert.ToInt64(last) + 1)},1)", RegexOptions.IgnoreCase);
        }
        Query($"IF OBJECT_ID('{name}') IS NOT NULL DROP TABLE {name}; CREATE TABLE {name} ({string.Join(", ", list)})");
    }

    public static object Scalar(string sql, params SqlParameter[] parameters)
    {
        var table = Query(sql, parameters);
        return table.Rows.Count == 0 ? null : table.Rows[0][0];
    }
}
