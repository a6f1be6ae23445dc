// Stands in for SQL Server: a TDS listener on 127.0.0.1 that runs the T-SQL it receives on PostgreSQL.
// Usage: SqlServer [--port 1433] [--reset] [--exec file.sql]   (PostgreSQL connection string from PG_CONN)
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

static class Program
{
    static int Main(string[] args)
    {
        int port = 1433; string exec = null; bool reset = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--port") port = int.Parse(args[++i]);
            else if (args[i] == "--exec") exec = args[++i];
            else if (args[i] == "--reset") reset = true;
        }
        Session.Init(reset);
        if (exec != null) return Load(exec);
        if (reset && !args.Contains("--port")) return 0;
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
        while (true)
        {
            var c = l.AcceptTcpClient();
            c.NoDelay = true;
            new Thread(() => new TdsConn(c).Serve()) { IsBackground = true }.Start();
        }
    }

    // Runs a T-SQL file, batches separated by GO lines; exits non-zero on the first error.
    static int Load(string file)
    {
        var sink = new ConsoleSink();
        using var s = new Session(sink);
        int n = 0;
        foreach (var batch in Regex.Split(File.ReadAllText(file), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            n++;
            if (string.IsNullOrWhiteSpace(batch)) continue;
            try { s.RunBatch(batch); }
            catch (Exception e) when (e is TsqlError or Npgsql.NpgsqlException)
            {
                Console.Error.WriteLine($"{file}: batch {n}: Msg {(e as TsqlError)?.Number}: {e.Message}");
                return 1;
            }
        }
        return 0;
    }

    class ConsoleSink : ISink
    {
        public void Rows(Result r)
        {
            Console.WriteLine(string.Join("\t", r.Names));
            foreach (var row in r.Rows) Console.WriteLine(string.Join("\t", row.Select(v => v ?? "NULL")));
        }
        public void Done(long count, bool hasCount, ushort curCmd) { }
        public void Env(byte type) { }
    }
}
