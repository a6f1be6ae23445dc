// SQL Server stand-in: one client session; runs T-SQL statements, variables, procedures and transactions on PostgreSQL.
using System.Collections.Concurrent;
using System.Globalization;
using Npgsql;

class Result
{
    public string[] Names; public Type[] Types; public int[] Scales; public List<object[]> Rows = new();
}

interface ISink
{
    void Rows(Result r);
    void Done(long count, bool hasCount, ushort curCmd);
    void Env(byte type);
}

class Var { public string Type; public object Value; }

class Scope
{
    public Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase);
    public int Return;
    public TsqlError Error;   // in a CATCH block: the error caught
}

class ReturnSignal : Exception { }
class LoopSignal : Exception { public bool Break; }

class Session : IDisposable
{
    public static string ConnString = Environment.GetEnvironmentVariable("PG_CONN") ?? "Host=127.0.0.1;Port=5432;Username=backend;Password=backend;Database=backend";
    public static readonly ConcurrentDictionary<string, string> Names = new();
    // Each table's own column spellings ("table.col" -> spelling), for the columns a * brings.
    public static readonly ConcurrentDictionary<string, string> TableCols = new();
    public ISink Sink;
    static readonly bool Debug = Environment.GetEnvironmentVariable("TSQL_DEBUG") == "1";
    public int TxDepth;
    readonly NpgsqlConnection pg;
    object lastIdentity; long rowCount;
    readonly Dictionary<string, string> identCache = new();
    int procDepth;

    public Session(ISink sink)
    {
        Sink = sink;
        pg = new NpgsqlConnection(ConnString);
        pg.Notice += (_, e) => { if (e.Notice.MessageText.StartsWith("tsql_trigger|")) fired.Add(e.Notice.MessageText); };
        pg.Open();
    }

    public void Dispose() => pg.Dispose();

    public static void Init(bool reset)
    {
        using var c = new NpgsqlConnection(ConnString); c.Open();
        if (reset)
            using (var r = new NpgsqlCommand("DROP SCHEMA IF EXISTS sys CASCADE; DROP SCHEMA IF EXISTS sanippbx CASCADE; DROP SCHEMA IF EXISTS tsql_information_schema CASCADE; DROP SCHEMA public CASCADE; CREATE SCHEMA public;", c))
                r.ExecuteNonQuery();
        using (var cmd = new NpgsqlCommand(Compat.Sql, c)) cmd.ExecuteNonQuery();
        using (var cmd = new NpgsqlCommand("ALTER DATABASE " + c.Database + " SET datestyle = 'ISO, MDY'", c)) cmd.ExecuteNonQuery();
        c.ReloadTypes();
        using var rd = new NpgsqlCommand("SELECT lower(spelling), spelling, tbl, col FROM tsql_names", c).ExecuteReader();
        while (rd.Read()) { Names[rd.GetString(0)] = rd.GetString(1); if (rd.GetString(3) != "") TableCols[rd.GetString(2) + "." + rd.GetString(3)] = rd.GetString(1); }
    }

    public void Reset()
    {
        if (TxDepth > 0) Rollback();
        lastIdentity = null; rowCount = 0; fired.Clear();
    }

    // ---------- batches ----------
    public void RunBatch(string sql, Scope sc = null)
    {
        var nodes = Parser.ParseAll(Rw.Cleanup(Rw.Lex(sql)));
        Run(nodes, sc ?? new Scope());
    }

    void Run(List<Node> nodes, Scope sc) { foreach (var n in nodes) Run(n, sc); }

    public volatile bool Cancelled;
    volatile NpgsqlCommand current;
    public void Cancel()
    {
        Cancelled = true;
        if (current == null) return;
        try
        {
            using var c = new NpgsqlConnection(ConnString); c.Open();
            using var k = new NpgsqlCommand("SELECT pg_cancel_backend(@p)", c);
            k.Parameters.AddWithValue("p", pg.ProcessID); k.ExecuteNonQuery();
        }
        catch (Exception) { }
    }

    void Run(Node n, Scope sc)
    {
        if (Cancelled) throw new TsqlError(3621, "The statement has been terminated.");
        switch (n)
        {
            case BlockNode b: Run(b.Body, sc); break;
            case IfNode f:
                if (Cond(f.Cond, sc)) Run(f.Then, sc); else if (f.Else != null) Run(f.Else, sc);
                break;
            case WhileNode w:
                while (Cond(w.Cond, sc))
                {
                    try { Run(w.Body, sc); }
                    catch (LoopSignal l) { if (l.Break) break; }
                }
                break;
            case TryNode y:
                try { Run(y.Try, sc); }
                catch (TsqlError e)
                {
                    var outer = sc.Error; sc.Error = e;
                    try { Run(y.Catch, sc); } finally { sc.Error = outer; }
                }
                break;
            case Stmt s: Exec(s.T, sc); break;
        }
    }

    bool Cond(List<Tok> c, Scope sc)
    {
        var t = new List<Tok> { new(K.Word, "SELECT"), new(K.Word, "CASE"), new(K.Word, "WHEN"), new(K.Op, "(") };
        t.AddRange(c); t.Add(new(K.Op, ")"));
        t.AddRange(Rw.Lex("THEN 1 ELSE 0 END"));
        return Convert.ToInt32(Scalar(Rw.Rewrite(Subst(t, sc)))) == 1;
    }

    // ---------- one statement ----------
    void Exec(List<Tok> t, Scope sc)
    {
        var f = t[0]; var s1 = t.Count > 1 ? t[1] : new Tok(K.Op, "");
        if (f.Is("DECLARE")) { Declare(t, sc); return; }
        if (f.Is("SET"))
        {
            if (s1.K == K.Var && t.Count > 3)
            {
                var expr = t.GetRange(3, t.Count - 3);
                if (t[2].T.Length == 2) { expr.Insert(0, t[1]); expr.Insert(1, new Tok(K.Op, t[2].T[..1])); }
                Assign(sc, s1.T, expr);
            }
            else if (s1.Is("IDENTITY_INSERT") && t.Count > 3 && t[3].Is("OFF")) FixIdentity(t[2].T);
            else if (s1.Is("FMTONLY") && t.Count > 2) fmtOnly = t[2].Is("ON");
            return;
        }
        if (f.IsAny("PRINT", "USE", "SAVE", "GRANT", "DEALLOCATE")) return;
        if (f.Is("INSERT") && s1.Is("BULK"))
        {
            int p = t.FindIndex(x => x.IsOp("(")); bulkTable = t[p - 1].T; Sink.Done(0, false, 0); return;
        }
        if (f.Is("RAISERROR"))
        {
            var a = Rw.Split(t, 2, Rw.Match(t, 1));
            throw new TsqlError(50000, Convert.ToString(Eval(a[0], sc)), (byte)Convert.ToInt32(Eval(a[1], sc)));
        }
        if (f.Is("THROW") && t.Count > 1)
        {
            var a = Rw.Split(t, 1, t.Count);
            throw new TsqlError(Convert.ToInt32(Eval(a[0], sc)), Convert.ToString(Eval(a[1], sc)));
        }
        if (f.Is("RETURN")) { sc.Return = t.Count > 1 ? Convert.ToInt32(Eval(t.GetRange(1, t.Count - 1), sc)) : 0; throw new ReturnSignal(); }
        if (f.IsAny("BREAK", "CONTINUE")) throw new LoopSignal { Break = f.Is("BREAK") };
        if (f.Is("BEGIN")) { Begin(); return; }
        if (f.Is("COMMIT")) { Commit(); return; }
        if (f.Is("ROLLBACK")) { Rollback(); return; }
        if (f.IsAny("EXEC", "EXECUTE")) { ExecProc(t.GetRange(1, t.Count - 1), sc); return; }
        if (f.IsAny("CREATE", "ALTER") && s1.IsAny("PROC", "PROCEDURE", "TRIGGER", "FUNCTION")) { StoreProc(t); return; }
        if (f.Is("DROP") && s1.IsAny("PROC", "PROCEDURE", "TRIGGER", "FUNCTION"))
        {
            var name = t[t.Count - 1].T;
            if (s1.Is("TRIGGER")) DropTriggers(name);
            if (Query("DELETE FROM tsql_procs WHERE name = @n", name) == 0 && !t[2].Is("IF")) throw new TsqlError(3701, $"Cannot drop the procedure '{name}', because it does not exist.");
            Sink.Done(0, false, 0); return;
        }
        if (f.Is("CREATE") && s1.Is("TABLE")) { CreateTable(t, sc); return; }
        if (f.Is("CREATE") && s1.Is("TYPE") && t.Any(x => x.Is("TABLE"))) { CreateType(t); return; }
        if (f.Is("ALTER") && s1.Is("TABLE")) { AlterTable(t, sc); return; }
        if (f.IsAny("CREATE") && t.Any(x => x.Is("INDEX")) && !s1.Is("VIEW")) { CreateIndex(t); return; }
        if (f.Is("DROP") && s1.Is("INDEX")) { DropIndex(t); return; }
        if (f.Is("ALTER") && s1.Is("INDEX"))
        {
            int on = t.FindIndex(x => x.Is("ON"));
            Raw("REINDEX TABLE " + Rw.Ident(t[on + 1].T)); Sink.Done(0, false, 0); return;
        }
        if (f.IsAny("CREATE", "ALTER") && s1.Is("VIEW")) { CreateView(t, sc); return; }
        int top = s1.Is("TOP") && t.Count > 3 ? (t[2].IsOp("(") ? Rw.Match(t, 2) + 1 : 3) : 1;   // SELECT TOP 1 @v = ..
        if (f.Is("SELECT") && t.Count > top + 1 && t[top].K == K.Var && t[top + 1].IsOp("=")) { AssignSelect(t, sc, top); return; }
        if (f.IsIdent && !f.IsAny("SELECT", "INSERT", "UPDATE", "DELETE", "TRUNCATE", "DROP", "WITH", "CREATE", "ALTER", "MERGE")
            && !(s1.IsOp(".") || s1.IsOp("=") || s1.IsOp("(")))
        { ExecProc(t, sc); return; }
        Statement(t, sc);
    }

    void Statement(List<Tok> t, Scope sc)
    {
        t = Subst(t, sc);
        var sp = Rw.Spellings(t);
        // WITH cte AS (..) UPDATE/INSERT/DELETE: the statement after the CTEs says what is counted
        int main = t[0].Is("WITH") ? Rw.Find(t, 1, x => x.IsAny("SELECT", "INSERT", "UPDATE", "DELETE")) : 0;
        var verb = main >= 0 ? t[main] : t[0];
        if (t.Count > 3 && t[0].Is("DELETE") && t[1].IsIdent && t[2].Is("FROM")) t = DeleteFrom(t);
        if (t.Count > 3 && t[0].Is("WITH")) t = CteDelete(t);
        if (t.Count > 3 && t[0].Is("UPDATE") && t[1].IsIdent && t[2].Is("SET")) t = UpdateFrom(t);
        bool insert = t[0].Is("INSERT");
        string returning = null, idCol = null;
        if (insert)
        {
            int o = Rw.Find(t, 1, x => x.Is("OUTPUT"));
            if (o > 0)
            {
                int e = Rw.Find(t, o, x => x.IsAny("VALUES", "SELECT", "DEFAULT"));
                var items = t.GetRange(o + 1, e - o - 1).Where((x, i) => !(x.IsAny("INSERTED") || x.IsOp(".") && i > 0 && t[o + i].IsAny("INSERTED"))).ToList();
                returning = Rw.Join(Rw.Funcs(items));
                t.RemoveRange(o, e - o);
            }
            else
            {
                int ti = t[1].Is("INTO") ? 2 : 1;
                idCol = IdentityColumn(t[ti].T);
                EmptyToZero(t, ti);
                if (ti + 1 < t.Count && t[ti + 1].IsAny("VALUES", "SELECT", "EXEC", "EXECUTE"))
                {
                    var cols = Scalar(@"SELECT string_agg(quote_ident(attname), ', ' ORDER BY attnum) FROM pg_attribute a LEFT JOIN pg_attrdef d ON d.adrelid = a.attrelid AND d.adnum = a.attnum
                        WHERE attrelid = to_regclass(@t) AND attnum > 0 AND NOT attisdropped AND attidentity = '' AND coalesce(pg_get_expr(d.adbin, d.adrelid), '') NOT LIKE '%tsql_rowversion%'", ("t", Rw.Ident(t[ti].T))) as string;
                    if (cols != null) t.Insert(ti + 1, new Tok(K.Raw, "(" + cols + ")"));
                }
            }
        }
        string sql = Rw.Rewrite(t);
        if (fmtOnly && t[0].Is("SELECT")) sql = "SELECT * FROM (" + sql + ") tsql_fmt LIMIT 0";
        if (returning != null) sql += " RETURNING " + returning;
        else if (idCol != null) sql += " RETURNING " + idCol;
        // SELECT .. INTO t counts the rows it writes into t, as an INSERT does.
        int into = t[0].Is("SELECT") ? Rw.Find(t, 1, x => x.Is("INTO")) : -1;
        ushort cmd = (ushort)(into > 0 || verb.Is("INSERT") ? 0xC3 : verb.Is("SELECT") ? 0xC1 : verb.Is("DELETE") ? 0xC4 : verb.Is("UPDATE") ? 0xC5 : 0);
        if (t[0].IsAny("CREATE", "DROP", "ALTER", "TRUNCATE")) identCache.Clear();
        Pg(sql, rd =>
        {
            if (rd.FieldCount > 0 && idCol == null)
            {
                var r = Read(rd, sp);
                rowCount = r.Rows.Count;
                Sink.Rows(r);
                Sink.Done(rowCount, true, cmd);
                return;
            }
            long n = 0;
            while (rd.Read()) { n++; lastIdentity = rd.GetValue(0); }
            rowCount = rd.FieldCount > 0 ? n : into > 0 ? (long)rd.Statements[^1].Rows : Math.Max(0, rd.RecordsAffected);
            Sink.Done(rowCount, cmd != 0, cmd);
        });
        // SELECT .. INTO t: t's columns keep the spellings that the query (or the tables a * reads) gave them.
        if (into > 0 && into + 1 < t.Count && !t[into + 1].T.StartsWith('#'))
            foreach (string col in (Scalar("SELECT string_agg(attname, ',') FROM pg_attribute WHERE attrelid = to_regclass(@t) AND attnum > 0 AND NOT attisdropped", ("t", Rw.Ident(t[into + 1].T))) as string ?? "").Split(','))
            {
                string spelling = sp.names.TryGetValue(col, out string s) ? s : sp.names.Keys.Select(n => TableCols.TryGetValue(n + "." + col, out s) ? s : null).FirstOrDefault(x => x != null);
                if (spelling != null) Record(t[into + 1].T, spelling, null);
            }
        if (fired.Count > 0) Fire(t, true);
        if (t[0].Is("DROP") && t[1].Is("TABLE")) Query("DELETE FROM tsql_procs WHERE kind = 'TR' AND to_regclass(lower(parent)) IS NULL");
    }

    // ---------- triggers ----------
    // CREATE TRIGGER t ON table AFTER INSERT, UPDATE, DELETE: a statement-level PostgreSQL trigger per event (tsql_trigger) keeps
    // the statement's rows in temp tables and names them in a notice; after the statement the body runs here, INSERTED and
    // DELETED being those tables. A trigger's own changes to its table don't fire it again, as with RECURSIVE_TRIGGERS off.
    readonly List<string> fired = new();
    readonly HashSet<string> running = new(StringComparer.OrdinalIgnoreCase);

    void Fire(List<Tok> stmt, bool run)
    {
        var now = fired.ToList(); fired.Clear();
        foreach (var f in now)
        {
            var p = f.Split('|', 4);   // tsql_trigger|op|temp tables|name
            try { if (run && running.Add(p[3])) try { RunTrigger(p[3], p[1], p[2], stmt); } finally { running.Remove(p[3]); } }
            finally { Raw($"DROP TABLE IF EXISTS {p[2]}_i, {p[2]}_d"); }
        }
    }

    void RunTrigger(string name, string op, string tmp, List<Tok> stmt)
    {
        var def = Scalar("SELECT definition FROM tsql_procs WHERE name = @n AND kind = 'TR'", ("n", name)) as string;
        if (def == null) return;
        var t = Rw.Cleanup(Rw.Lex(def));
        int set = op == "UPDATE" ? Rw.Find(stmt, 0, x => x.Is("SET")) : -1, end = set < 0 ? -1 : Rw.Find(stmt, set, x => x.IsAny("FROM", "WHERE", "OUTPUT", "OPTION"));
        var cols = set < 0 ? new() : Rw.Split(stmt, set + 1, end < 0 ? stmt.Count : end).Where(c => c.Count > 1 && c[1].IsOp("=")).Select(c => c[0].T).ToList();
        var body = new List<Tok>();
        for (int i = t.FindIndex(x => x.Is("AS")) + 1; i < t.Count; i++)
        {
            var x = t[i];
            if (x.IsIdent && x.T.ToUpperInvariant() is "INSERTED" or "DELETED" && !t[i - 1].IsOp(".")) body.Add(new Tok(K.Word, tmp + (x.T.ToUpperInvariant() == "INSERTED" ? "_i" : "_d")));
            else if (x.Is("UPDATE") && i + 3 < t.Count && t[i + 1].IsOp("(") && t[i + 2].IsIdent && t[i + 3].IsOp(")"))
            {   // UPDATE(col): whether the statement set that column (an INSERT sets them all)
                bool u = op == "INSERT" || cols.Contains(t[i + 2].T, StringComparer.OrdinalIgnoreCase);
                body.Add(new Tok(K.Raw, u ? "1 = 1" : "1 = 0")); i += 3;
            }
            else body.Add(x);
        }
        procDepth++;
        try { Run(Parser.ParseAll(body), new Scope()); }
        catch (ReturnSignal) { }
        finally { procDepth--; }
    }

    void CreateTriggers(List<Tok> t, string name, string table)
    {
        int on = t.FindIndex(x => x.Is("ON")), asIdx = t.FindIndex(x => x.Is("AS"));
        if (on < 0 || asIdx < on || !t[on + 2].IsAny("AFTER", "FOR")) return;   // INSTEAD OF, server and database triggers: kept as text
        foreach (var ev in t.GetRange(on + 3, asIdx - on - 3).Where(x => x.IsAny("INSERT", "UPDATE", "DELETE")).Select(x => x.T.ToUpperInvariant()))
            Raw($"CREATE TRIGGER \"tsql_{name.ToLowerInvariant()}_{ev.ToLowerInvariant()}\" AFTER {ev} ON {Rw.Ident(table)} REFERENCING " +
                (ev == "INSERT" ? "NEW TABLE AS tsql_new" : ev == "DELETE" ? "OLD TABLE AS tsql_old" : "NEW TABLE AS tsql_new OLD TABLE AS tsql_old") +
                $" FOR EACH STATEMENT EXECUTE FUNCTION tsql_trigger({Rw.Literal(name)})");
    }

    void DropTriggers(string name)
    {
        var drops = new List<string>();
        Pg("SELECT format('DROP TRIGGER %I ON %s', tgname, tgrelid::regclass) FROM pg_trigger WHERE tgname = ANY(@n) AND tgfoid = 'tsql_trigger'::regproc",
            rd => { while (rd.Read()) drops.Add(rd.GetString(0)); }, ("n", new[] { "insert", "update", "delete" }.Select(e => $"tsql_{name.ToLowerInvariant()}_{e}").ToArray()));
        foreach (var d in drops) Raw(d);
    }

    // INSERT INTO t (cols) VALUES (..., '', ...): SQL Server takes '' as 0 for a bit or number column.
    // INSERT INTO t SELECT .., '', ..: the '' is typed citext, which an int column takes as 0 (tsql_int).
    void EmptyToZero(List<Tok> t, int ti)
    {
        if (ti + 1 < t.Count && t[ti + 1].Is("SELECT"))
            for (int k = ti + 2; k < t.Count; k++)
                if (t[k].K == K.Str && t[k].T == "" && (t[k - 1].IsOp(",") || t[k - 1].Is("SELECT")) && (k + 1 == t.Count || t[k + 1].IsOp(",") || t[k + 1].IsAny("UNION", "FROM")))
                    t[k] = new Tok(K.Raw, "''::citext");
        if (ti + 1 >= t.Count || !t[ti + 1].IsOp("(")) return;
        int ce = Rw.Match(t, ti + 1);
        if (ce + 2 >= t.Count || !t[ce + 1].Is("VALUES") || !t[ce + 2].IsOp("(")) return;
        var cols = Rw.Split(t, ti + 2, ce);
        int ve = Rw.Match(t, ce + 2), i = ce + 3;
        var vals = Rw.Split(t, ce + 3, ve);
        if (cols.Count != vals.Count || !vals.Any(v => v.Count == 1 && v[0].K == K.Str && v[0].T == "")) return;
        var types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        Pg("SELECT attname::text, format_type(atttypid, NULL) FROM pg_attribute WHERE attrelid = to_regclass(@t) AND attnum > 0 AND NOT attisdropped",
            rd => { while (rd.Read()) types[rd.GetString(0)] = rd.GetString(1); }, ("t", Rw.Ident(t[ti].T)));
        for (int c = 0; c < vals.Count; i += vals[c].Count + 1, c++)
        {
            if (vals[c].Count != 1 || vals[c][0].K != K.Str || vals[c][0].T != "" || cols[c].Count != 1) continue;
            types.TryGetValue(cols[c][0].T, out var ty);
            if (ty == "boolean") t[i] = new Tok(K.Raw, "false");
            else if (ty is "integer" or "smallint" or "bigint" or "numeric" or "double precision" or "real") t[i] = new Tok(K.Raw, "0");
        }
    }

    // WITH c(cols) AS (SELECT .. FROM table ..) DELETE c WHERE w  ->  the CTE also names each row's ctid, and
    // DELETE FROM table WHERE ctid IN (SELECT tsql_ctid FROM c WHERE w)
    static List<Tok> CteDelete(List<Tok> t)
    {
        int p = 2, cols = -1;
        if (t[p].IsOp("(")) { cols = p; p = Rw.Match(t, p) + 1; }
        if (p + 1 >= t.Count || !t[p].Is("AS") || !t[p + 1].IsOp("(")) return t;
        int qe = Rw.Match(t, p + 1), d = qe + 1;
        if (d + 1 >= t.Count || !t[d].Is("DELETE")) return t;
        int n = t[d + 1].Is("FROM") ? d + 2 : d + 1;
        int from = Rw.Find(t, p + 2, x => x.Is("FROM"), qe);
        if (n >= t.Count || !t[n].T.Equals(t[1].T, StringComparison.OrdinalIgnoreCase) || from < 0 || !t[from + 1].IsIdent) return t;
        var r = t.GetRange(0, d);
        r.Insert(from, new Tok(K.Raw, ", ctid AS tsql_ctid"));
        if (cols >= 0) r.Insert(Rw.Match(t, cols), new Tok(K.Raw, ", tsql_ctid"));
        r.Add(new Tok(K.Raw, $"DELETE FROM {Rw.Ident(t[from + 1].T)} WHERE ctid IN (SELECT tsql_ctid FROM"));
        r.AddRange(t.Skip(n));
        r.Add(new Tok(K.Op, ")"));
        return r;
    }

    // DELETE x FROM sources WHERE w  ->  DELETE FROM table WHERE ctid IN (SELECT x.ctid FROM sources WHERE w)
    static List<Tok> DeleteFrom(List<Tok> t)
    {
        string x = t[1].T, table = x, alias = x;
        for (int i = 4; i < t.Count; i++)
        {
            if (!t[i].IsIdent || !t[i].T.Equals(x, StringComparison.OrdinalIgnoreCase)) continue;
            if (t[i - 1].Is("AS")) table = t[i - 2].T;
            else if (t[i - 1].IsIdent && !t[i - 1].IsAny("FROM", "JOIN")) table = t[i - 1].T;
            else if (i + 1 < t.Count && t[i + 1].K == K.Word && !t[i + 1].IsAny("WHERE", "JOIN", "INNER", "LEFT", "RIGHT", "ON", "CROSS", "FULL")) alias = t[i + 1].T;
            break;
        }
        var r = new List<Tok> { new(K.Raw, $"DELETE FROM {Rw.Ident(table)} WHERE ctid IN (SELECT {Rw.Ident(alias)}.ctid") };
        r.AddRange(t.Skip(2));
        r.Add(new Tok(K.Op, ")"));
        return r;
    }

    // UPDATE x SET ... FROM t [AS] a, ... : SQL Server updates the FROM's one reference to x (t or its alias a), where
    // PostgreSQL would join a second copy of t. That first FROM entry becomes the target: UPDATE t AS a SET ... FROM the rest,
    // an inner JOIN's ON going to the WHERE.
    static readonly string[] FromEnd = { "WHERE", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "ON", "OPTION" };
    static List<Tok> UpdateFrom(List<Tok> t)
    {
        string x = t[1].T;
        int from = Rw.Find(t, 3, y => y.Is("FROM"));
        if (from < 0 || from + 1 >= t.Count || !t[from + 1].IsIdent) return t;
        int i = from + 2;
        string table = t[from + 1].T, alias = table;
        if (i < t.Count && t[i].Is("AS")) i++;
        if (i < t.Count && t[i].IsIdent && !t[i].IsAny(FromEnd)) alias = t[i++].T;
        if (!x.Equals(table, StringComparison.OrdinalIgnoreCase) && !x.Equals(alias, StringComparison.OrdinalIgnoreCase)) return t;
        var r = t.GetRange(0, from + 1);
        r[1] = new Tok(K.Raw, Rw.Ident(table) + " AS " + Rw.Ident(alias));
        int where = Rw.Find(t, i, y => y.Is("WHERE"));
        if (i < t.Count && t[i].IsOp(",")) r.AddRange(t.Skip(i + 1));
        else if (i < t.Count && (t[i].Is("JOIN") || t[i].Is("INNER") && i + 1 < t.Count && t[i + 1].Is("JOIN")))
        {
            int on = Rw.Find(t, i, y => y.Is("ON"));
            int end = Rw.Find(t, on + 1, y => y.IsAny("WHERE", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OPTION") || y.IsOp(","));
            if (on < 0) return t;
            if (end < 0) end = t.Count;
            r.AddRange(t.GetRange(i + (t[i].Is("INNER") ? 2 : 1), on - i - (t[i].Is("INNER") ? 2 : 1)));
            var cond = t.GetRange(on + 1, end - on - 1);
            if (where < 0) { r.AddRange(t.GetRange(end, t.Count - end)); r.Add(new Tok(K.Word, "WHERE")); r.AddRange(cond); return r; }
            r.AddRange(t.GetRange(end, where - end + 1));
            r.Add(new Tok(K.Op, "(")); r.AddRange(cond); r.Add(new Tok(K.Op, ")")); r.Add(new Tok(K.Word, "AND"));
            r.AddRange(t.Skip(where + 1));
        }
        else if (i == t.Count || t[i].Is("WHERE")) { r.RemoveAt(r.Count - 1); r.AddRange(t.Skip(i)); }
        else return t;
        return r;
    }

    // ---------- PostgreSQL access ----------
    void Pg(string sql, Action<NpgsqlDataReader> use, params (string, object)[] ps)
    {
        bool sp = TxDepth > 0;
        if (sp) Raw("SAVEPOINT tsql_sp");
        try
        {
            if (Debug) Console.Error.WriteLine("pg> " + sql);
            using var cmd = new NpgsqlCommand(sql, pg);
            foreach (var (n, v) in ps) cmd.Parameters.AddWithValue(n, v ?? DBNull.Value);
            current = cmd;
            try { using var rd = cmd.ExecuteReader(); use(rd); }
            finally { current = null; }
            if (sp) Raw("RELEASE SAVEPOINT tsql_sp");
        }
        catch (PostgresException e)
        {
            if (sp) Raw("ROLLBACK TO SAVEPOINT tsql_sp");
            throw Map(e);
        }
    }

    void Raw(string sql)
    {
        using var c = new NpgsqlCommand(sql, pg);
        try { c.ExecuteNonQuery(); } catch (PostgresException e) { throw Map(e); }
    }

    int Query(string sql, params object[] vals)
    {
        int n = 0;
        Pg(sql, rd => n = rd.RecordsAffected, vals.Select((v, i) => ("n" + (i == 0 ? "" : i.ToString()), v)).ToArray());
        return n;
    }

    object Scalar(string sql, params (string, object)[] ps)
    {
        object v = null;
        Pg(sql, rd => { if (rd.Read() && rd.FieldCount > 0) v = Norm(rd, 0); }, ps);
        return v;
    }

    static TsqlError Map(PostgresException e)
    {
        int num = e.SqlState switch
        {
            "23505" => 2627, "42P01" => 208, "42703" => 207, "42P07" => 2714, "42701" => 2705, "23502" => 515,
            "22P02" => 245, "22012" => 8134, "42601" => 102, "42883" => 195, "23503" => 547, "22001" => 8152, _ => 50000
        };
        return new TsqlError(num, e.MessageText);
    }

    Result Read(NpgsqlDataReader rd, (Dictionary<string, string> names, HashSet<string> funcs) sp)
    {
        int n = rd.FieldCount;
        var r = new Result { Names = new string[n], Types = new Type[n], Scales = new int[n] };
        for (int i = 0; i < n; i++)
        {
            r.Names[i] = ColName(rd.GetName(i), sp);
            Type ft;
            try { ft = rd.GetFieldType(i); } catch (Exception) { ft = typeof(string); }
            r.Types[i] = ft == typeof(uint) ? typeof(long) : ft == typeof(byte) || ft == typeof(sbyte) ? typeof(short) : ft == typeof(DateTimeOffset) ? typeof(DateTime)
                : ft == typeof(short) || ft == typeof(int) || ft == typeof(long) || ft == typeof(bool) || ft == typeof(double) || ft == typeof(float)
                  || ft == typeof(decimal) || ft == typeof(DateTime) || ft == typeof(byte[]) ? ft : typeof(string);
            var m = System.Text.RegularExpressions.Regex.Match(rd.GetDataTypeName(i), @"\(\d+,\s*(\d+)\)");
            if (m.Success) r.Scales[i] = int.Parse(m.Groups[1].Value);
        }
        while (rd.Read())
        {
            var row = new object[rd.FieldCount];
            for (int i = 0; i < row.Length; i++) row[i] = Norm(rd, i);
            r.Rows.Add(row);
        }
        return r;
    }

    static readonly HashSet<string> Derived = new() { "case", "coalesce", "int4", "int8", "int2", "bool", "numeric", "float8", "float4", "citext", "text", "timestamp", "varchar", "exists", "array", "row", "nullif", "greatest", "least", "bytea", "uuid", "interval" };
    static string ColName(string pg, (Dictionary<string, string> names, HashSet<string> funcs) sp)
    {
        if (sp.names.TryGetValue(pg, out var s)) return s;
        if (pg == "?column?" || pg.StartsWith("tsql_") || sp.funcs.Contains(pg)) return "";
        foreach (var table in sp.names.Keys) if (TableCols.TryGetValue(table + "." + pg, out s)) return s;
        if (Names.TryGetValue(pg, out s)) return s;
        return Derived.Contains(pg) ? "" : pg;
    }

    static object Norm(NpgsqlDataReader rd, int i)
    {
        if (rd.IsDBNull(i)) return null;
        object v;
        try { v = rd.GetValue(i); }
        catch (InvalidCastException) { try { return rd.GetFieldValue<string>(i); } catch (InvalidCastException) { return null; } }
        return v switch
        {
            uint u => (long)u, byte b => (short)b, sbyte sb => (short)sb, char c => c.ToString(), Guid g => g.ToString(),
            TimeSpan ts => ts.ToString("c"), DateTimeOffset d => d.UtcDateTime, Array a when v is not byte[] => string.Join(",", a.Cast<object>()),
            string or short or int or long or bool or double or float or decimal or DateTime or byte[] => v,
            _ => Convert.ToString(v, CultureInfo.InvariantCulture)
        };
    }

    string IdentityColumn(string table)
    {
        if (table.StartsWith('#')) return null;
        if (!identCache.TryGetValue(table, out var col))
        {
            col = Scalar("SELECT attname::text FROM pg_attribute WHERE attrelid = to_regclass(@t) AND attidentity <> '' AND NOT attisdropped", ("t", Rw.Ident(table))) as string;
            identCache[table] = col;
        }
        return col;
    }

    // After SET IDENTITY_INSERT t OFF: an explicit value above the identity's current one moves it on, as in SQL Server; it
    // never goes back (rows deleted since leave their values behind).
    void FixIdentity(string table)
    {
        var col = IdentityColumn(table);
        if (col == null) return;
        var seq = Scalar($"SELECT pg_get_serial_sequence('{Rw.Ident(table).Replace("'", "''")}', '{col}')") as string;
        Raw($"SELECT setval('{seq}', greatest(coalesce((SELECT max({col}) FROM {Rw.Ident(table)}), 0) + 1, (SELECT last_value + is_called::int FROM {seq})), false)");
    }

    // ---------- variables ----------
    List<Tok> Subst(List<Tok> t, Scope sc)
    {
        var o = new List<Tok>(t.Count);
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.Is("SCOPE_IDENTITY") && i + 2 < t.Count && t[i + 2].IsOp(")")) { o.Add(new Tok(K.Raw, IdentLit())); i += 2; continue; }
            if (x.IsAny("ERROR_NUMBER", "ERROR_MESSAGE") && i + 2 < t.Count && t[i + 1].IsOp("(") && t[i + 2].IsOp(")"))
            {
                o.Add(new Tok(K.Raw, sc.Error == null ? "NULL" : x.Is("ERROR_NUMBER") ? sc.Error.Number.ToString() : Rw.Literal(sc.Error.Message))); i += 2; continue;
            }
            if (x.K != K.Var) { o.Add(x); continue; }
            string lit;
            if (x.T.StartsWith("@@"))
                lit = x.T.ToUpperInvariant() switch
                {
                    "@@IDENTITY" => IdentLit(), "@@ROWCOUNT" => rowCount.ToString(), "@@ERROR" => "0", "@@TRANCOUNT" => TxDepth.ToString(),
                    "@@FETCH_STATUS" => "-1", "@@SPID" => pg.ProcessID.ToString(), "@@VERSION" => "'Microsoft SQL Server stand-in on PostgreSQL'",
                    "@@SERVERNAME" => "'localhost'", "@@LANGUAGE" => "'us_english'", "@@DATEFIRST" => "7",
                    _ => throw new TsqlError(137, $"Unknown global variable \"{x.T}\".")
                };
            else if (sc.Vars.TryGetValue(x.T, out var v) && v.Type == "table") lit = (string)v.Value;
            else if (v != null)
                lit = v.Value == null && v.Type != null && v.Type != "citext" ? $"CAST(NULL AS {v.Type})" : Rw.Literal(v.Value);
            else throw new TsqlError(137, $"Must declare the scalar variable \"{x.T}\".");
            o.Add(new Tok(K.Raw, lit));
        }
        return o;
    }

    string IdentLit() => lastIdentity == null ? "CAST(NULL AS numeric(38,0))" : $"CAST({Rw.Literal(lastIdentity)} AS numeric(38,0))";

    object Eval(List<Tok> expr, Scope sc, string type = null)
    {
        if (expr.Count == 1 && expr[0].K == K.Str) return expr[0].T;
        var t = new List<Tok> { new(K.Word, "SELECT") };
        if (type != null) t.Add(new Tok(K.Raw, "CAST(("));
        t.AddRange(expr);
        if (type != null) t.Add(new Tok(K.Raw, ") AS " + type + ")"));
        return Scalar(Rw.Rewrite(Subst(t, sc)));
    }

    void Declare(List<Tok> t, Scope sc)
    {
        foreach (var d in Rw.Split(t, 1, t.Count))
        {
            int j = d.Count > 1 && d[1].Is("AS") ? 2 : 1;
            if (d[j].IsAny("TABLE", "CURSOR")) throw new TsqlError(156, "Table variables and cursors are not supported by this server.");
            int eq = d.FindIndex(x => x.IsOp("="));
            var type = Rw.MapType(d.GetRange(j, (eq < 0 ? d.Count : eq) - j));
            var v = sc.Vars[d[0].T] = new Var { Type = type };
            if (eq > 0) v.Value = Eval(d.GetRange(eq + 1, d.Count - eq - 1), sc, type);
        }
    }

    void Assign(Scope sc, string name, List<Tok> expr)
    {
        if (!sc.Vars.TryGetValue(name, out var v)) throw new TsqlError(137, $"Must declare the scalar variable \"{name}\".");
        v.Value = Eval(expr, sc, v.Type);
    }

    void AssignSelect(List<Tok> t, Scope sc, int top)
    {
        int from = Rw.Find(t, top, x => x.IsAny("FROM", "WHERE", "ORDER", "GROUP", "UNION"));
        if (from < 0) from = t.Count;
        var targets = new List<Var>(); var q = t.GetRange(0, top);
        foreach (var item in Rw.Split(t, top, from))
        {
            if (!sc.Vars.TryGetValue(item[0].T, out var v)) throw new TsqlError(137, $"Must declare the scalar variable \"{item[0].T}\".");
            targets.Add(v);
            if (q.Count > top) q.Add(new Tok(K.Op, ","));
            q.Add(new Tok(K.Raw, "CAST(("));
            q.AddRange(item.Skip(2));
            q.Add(new Tok(K.Raw, ") AS " + (v.Type ?? "text") + ")"));
        }
        q.AddRange(t.Skip(from));
        Pg(Rw.Rewrite(Subst(q, sc)), rd =>
        {
            long n = 0;
            while (rd.Read()) { n++; for (int i = 0; i < targets.Count; i++) targets[i].Value = Norm(rd, i); }
            rowCount = n;
        });
    }

    // ---------- transactions ----------
    public void Begin() { if (TxDepth++ == 0) { Raw("BEGIN"); Sink.Env(8); } }
    public void Commit()
    {
        if (TxDepth == 0) throw new TsqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        if (--TxDepth == 0) { Raw("COMMIT"); Sink.Env(9); }
    }
    public void Rollback()
    {
        if (TxDepth == 0) throw new TsqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        TxDepth = 0; Raw("ROLLBACK"); Sink.Env(10);
    }

    // ---------- procedures ----------
    public class Arg
    {
        public string Name, Target, Bound; public object Value; public bool Output;
        public Arg(string name, object value, bool output, string target) { Name = name; Value = value; Output = output; Target = target; }
    }

    void ExecProc(List<Tok> t, Scope sc)
    {
        string rcVar = null;
        if (t[0].K == K.Var && t.Count > 1 && t[1].IsOp("=")) { rcVar = t[0].T; t = t.GetRange(2, t.Count - 2); }
        if (t[0].IsOp("(") || t[0].K == K.Str || t[0].K == K.Var)
        {
            var e = t[0].IsOp("(") ? t.GetRange(1, t.Count - 2) : t;
            RunBatch(Convert.ToString(Eval(e, sc)), new Scope());
            return;
        }
        string name = t[0].T; int i = 1;
        for (; i < t.Count && (t[i].IsOp(".") || (t[i].IsIdent && t[i - 1].IsOp("."))); i++) if (t[i].IsIdent) name = t[i].T;
        var args = new List<Arg>();
        if (i < t.Count)
            foreach (var a in Rw.Split(t, i, t.Count))
            {
                bool output = a.Count > 1 && a[^1].IsAny("OUTPUT", "OUT");
                var v = output ? a.GetRange(0, a.Count - 1) : a;
                string pn = null;
                if (v.Count > 2 && v[0].K == K.Var && v[1].IsOp("=")) { pn = v[0].T; v = v.GetRange(2, v.Count - 2); }
                if (v.Count == 1 && v[0].Is("DEFAULT")) continue;
                object val = v.Count == 1 && v[0].K == K.Num ? decimal.Parse(v[0].T, CultureInfo.InvariantCulture) : v.Count == 1 && v[0].K == K.Word && !v[0].Is("NULL") ? v[0].T : Eval(v, sc);
                if (val is decimal dv && dv == Math.Truncate(dv) && Math.Abs(dv) < int.MaxValue) val = (int)dv;
                args.Add(new Arg(pn, val, output, output && v.Count == 1 && v[0].K == K.Var ? v[0].T : null));
            }
        var (status, outs) = CallProc(name, args);
        foreach (var a in args)
            if (a.Target != null && sc.Vars.TryGetValue(a.Target, out var tv) && a.Bound != null && outs.TryGetValue(a.Bound, out var ov)) tv.Value = ov;
        if (rcVar != null && sc.Vars.TryGetValue(rcVar, out var rv)) rv.Value = status;
    }

    // Runs a procedure; returns its return status and its parameters' final values by parameter name (and by position "#n").
    public (int, Dictionary<string, object>) CallProc(string name, List<Arg> args)
    {
        var outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        if (name.Equals("sp_rename", StringComparison.OrdinalIgnoreCase)) { Rename(args); return (0, outs); }
        if (name.StartsWith("sp_tablecollations", StringComparison.OrdinalIgnoreCase)) { TableCollations(Convert.ToString(args[0].Value)); return (0, outs); }
        if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            var scx = new Scope();
            var defs = args.Count > 1 ? ParamDefs(Convert.ToString(args[1].Value)) : new();
            for (int k = 2; k < args.Count; k++)
            {
                var pn = args[k].Name ?? (k - 2 < defs.Count ? defs[k - 2].name : "@p" + k);
                scx.Vars[pn] = new Var { Type = defs.FirstOrDefault(d => d.name.Equals(pn, StringComparison.OrdinalIgnoreCase)).type, Value = args[k].Value };
            }
            foreach (var d in defs) scx.Vars.TryAdd(d.name, new Var { Type = d.type });
            RunBatch(Convert.ToString(args[0].Value), scx);
            foreach (var kv in scx.Vars) outs[kv.Key] = kv.Value.Value;
            return (0, outs);
        }
        var def = Scalar("SELECT definition FROM tsql_procs WHERE name = @n AND kind = 'P'", ("n", name)) as string;
        if (def == null) throw new TsqlError(2812, $"Could not find stored procedure '{name}'.");
        var t = Rw.Cleanup(Rw.Lex(def));
        int p = t.FindIndex(x => x.IsAny("PROC", "PROCEDURE")) + 2;
        while (p < t.Count && t[p].IsOp(".")) p += 2;
        int asIdx = Rw.Find(t, p, x => x.Is("AS"));
        while (asIdx > 0 && t[asIdx - 1].K == K.Var) asIdx = Rw.Find(t, asIdx + 1, x => x.Is("AS"));
        var ps = t.GetRange(p, asIdx - p);
        if (ps.Count > 0 && ps[0].IsOp("(")) ps = ps.GetRange(1, ps.Count - 2);
        while (ps.Count > 0 && ps[^1].IsAny("RECOMPILE", "ENCRYPTION", "WITH")) ps.RemoveAt(ps.Count - 1);
        var sc = new Scope(); var names = new List<string>();
        int pos = 0;
        foreach (var d in ps.Count == 0 ? new() : Rw.Split(ps, 0, ps.Count))
        {
            int j = d.Count > 1 && d[1].Is("AS") ? 2 : 1;
            int eq = d.FindIndex(x => x.IsOp("="));
            int end = eq >= 0 ? eq : d.FindIndex(x => x.IsAny("OUTPUT", "OUT", "READONLY")); if (end < 0) end = d.Count;
            var v = sc.Vars[d[0].T] = new Var { Type = Rw.MapType(d.GetRange(j, end - j)) };
            names.Add(d[0].T);
            var arg = args.FirstOrDefault(a => a.Name != null && a.Name.Equals(d[0].T, StringComparison.OrdinalIgnoreCase))
                   ?? (pos < args.Count && args[pos].Name == null ? args[pos] : null);
            pos++;
            if (arg?.Value is Tvp tv) { v.Value = TableParam(d[0].T, v.Type, tv); v.Type = "table"; arg.Bound = d[0].T; }
            else if (arg != null) { v.Value = arg.Value; arg.Bound = d[0].T; }
            else if (eq >= 0)
            {
                var dt = d.GetRange(eq + 1, d.Count - eq - 1).Where(x => !x.IsAny("OUTPUT", "OUT", "READONLY")).ToList();
                v.Value = Eval(dt, sc, v.Type);
            }
        }
        foreach (var a in args.Where(a => a.Name != null && !names.Contains(a.Name, StringComparer.OrdinalIgnoreCase)))
            throw new TsqlError(8145, $"{a.Name} is not a parameter for procedure {name}.");
        procDepth++;
        try { Run(Parser.ParseAll(t.GetRange(asIdx + 1, t.Count - asIdx - 1)), sc); }
        catch (ReturnSignal) { }
        finally { procDepth--; foreach (var v in sc.Vars.Values.Where(v => v.Type == "table")) Raw("DROP TABLE IF EXISTS " + v.Value); }
        for (int k = 0; k < names.Count; k++) { outs[names[k]] = sc.Vars[names[k]].Value; }
        return (sc.Return, outs);
    }

    // A table-valued parameter is a temp table named after the parameter, of its table type's columns; @name in the body reads it.
    string TableParam(string name, string type, Tvp tv)
    {
        string tmp = "tsql_tvp_" + name.TrimStart('@').ToLowerInvariant();
        Raw($"DROP TABLE IF EXISTS {tmp}; CREATE TEMP TABLE {tmp} OF {type}");
        for (int k = 0; k < tv.Rows.Count; k += 500)
            Raw($"INSERT INTO {tmp} VALUES " + string.Join(", ", tv.Rows.Skip(k).Take(500).Select(r => "(" + string.Join(", ", r.Select(Rw.Literal)) + ")")));
        return tmp;
    }

    // CREATE TYPE t AS TABLE (cols): a composite type, of which a table-valued parameter's temp table is made.
    void CreateType(List<Tok> t)
    {
        int open = t.FindIndex(x => x.IsOp("(")), close = Rw.Match(t, open);
        var cols = Rw.Split(t, open + 1, close).Where(d => d.Count > 1 && !d[0].IsAny(ConstraintStarts) && !d[0].Is("INDEX"))
            .Select(d => Rw.Ident(d[0].T) + " " + Rw.MapType(d.GetRange(1, d.Count > 2 && d[2].IsOp("(") ? Rw.Match(d, 2) : 1)));
        Raw($"CREATE TYPE {Rw.Ident(t[2].T)} AS ({string.Join(", ", cols)})");
        Sink.Done(0, false, 0);
    }

    public bool InProc => procDepth > 0;
    bool fmtOnly; string bulkTable;

    public void BulkInsert(string[] cols, List<object[]> rows)
    {
        if (bulkTable == null) throw new TsqlError(4807, "BULK LOAD without insert bulk.");
        string head = $"INSERT INTO {Rw.Ident(bulkTable)} ({string.Join(", ", cols.Select(Rw.Ident))}) VALUES ";
        for (int k = 0; k < rows.Count; k += 500)
            Raw(head + string.Join(", ", rows.Skip(k).Take(500).Select(r => "(" + string.Join(", ", r.Select(Rw.Literal)) + ")")));
        bulkTable = null;
        Fire(null, false);   // a bulk copy fires no triggers, as SqlBulkCopy's default
    }

    // Columns of a table as sp_tablecollations_100 lists them (no collation names).
    void TableCollations(string table)
    {
        table = table.Replace("[", "").Replace("]", "").Split('.')[^1];
        Pg("SELECT a.attnum::int AS colid, a.attname::text AS name, NULL::bytea AS tds_collation, NULL::text AS collation_name FROM pg_attribute a WHERE a.attrelid = to_regclass(@t) AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum",
            rd => Sink.Rows(Read(rd, (new(), new()))), ("t", Rw.Ident(table)));
    }

    static List<(string name, string type)> ParamDefs(string s)
    {
        var r = new List<(string, string)>();
        if (string.IsNullOrWhiteSpace(s)) return r;
        var t = Rw.Lex(s);
        foreach (var d in Rw.Split(t, 0, t.Count))
        {
            int end = d.FindIndex(x => x.IsAny("OUTPUT", "OUT", "READONLY")); if (end < 0) end = d.Count;
            int j = d.Count > 1 && d[1].Is("AS") ? 2 : 1;
            r.Add((d[0].T, Rw.MapType(d.GetRange(j, end - j))));
        }
        return r;
    }

    void StoreProc(List<Tok> t)
    {
        string kind = t[1].IsAny("PROC", "PROCEDURE") ? "P" : t[1].Is("TRIGGER") ? "TR" : "FN";
        int n = 2; while (n + 2 < t.Count && t[n + 1].IsOp(".")) n += 2;
        string name = t[n].T, parent = kind == "TR" && t[n + 1].Is("ON") ? t[n + 2].T : null;
        if (t[n + 1].Is("ON") && n + 4 < t.Count && t[n + 3].IsOp(".")) parent = t[n + 4].T;
        string def = "CREATE " + string.Join(" ", t.Skip(1).Select(Src));
        bool create = t[0].Is("CREATE");
        if (create && Scalar("SELECT 1 FROM tsql_procs WHERE name = @n", ("n", name)) != null)
            throw new TsqlError(2714, $"There is already an object named '{name}' in the database.");
        Query("INSERT INTO tsql_procs(name, kind, parent, definition) VALUES (@n, @n1, @n2, @n3) ON CONFLICT (name) DO UPDATE SET definition = EXCLUDED.definition", name, kind, parent, def);
        if (kind == "TR" && parent != null) { DropTriggers(name); CreateTriggers(t, name, parent); }
        Sink.Done(0, false, 0);
    }

    // T-SQL text of a token as written (for stored procedure bodies).
    static string Src(Tok x) => x.K switch
    {
        K.Str => "N'" + x.T.Replace("'", "''") + "'", K.Name => "[" + x.T.Replace("]", "]]") + "]", K.Bin => "0x" + x.T, _ => x.T
    };

    void Rename(List<Arg> a)
    {
        string from = Convert.ToString(a[0].Value), to = Convert.ToString(a[1].Value);
        var parts = from.Replace("[", "").Replace("]", "").Split('.').Where(p => !p.Equals("dbo", StringComparison.OrdinalIgnoreCase)).ToArray();
        if (parts.Length == 2)
        {
            Raw($"ALTER TABLE {Rw.Ident(parts[0])} RENAME COLUMN {Rw.Ident(parts[1])} TO {Rw.Ident(to)}");
            Record(parts[0], to, null);
        }
        else { Raw($"ALTER TABLE {Rw.Ident(parts[0])} RENAME TO {Rw.Ident(to)}"); Record(to, "", null); }
        identCache.Clear();
    }

    // ---------- DDL ----------
    void Record(string table, string col, string decl)
    {
        string tl = Rw.Ident(table).Trim('"'), cl = col == "" ? "" : Rw.Ident(col).Trim('"');
        Query("INSERT INTO tsql_names(tbl, col, spelling, decl) VALUES (@n, @n1, @n2, @n3) ON CONFLICT (tbl, col) DO UPDATE SET spelling = EXCLUDED.spelling, decl = coalesce(EXCLUDED.decl, tsql_names.decl)",
            tl.ToLowerInvariant(), cl.ToLowerInvariant(), col == "" ? table : col, decl);
        Names[(col == "" ? table : col).ToLowerInvariant()] = col == "" ? table : col;
        if (col != "") TableCols[tl.ToLowerInvariant() + "." + cl.ToLowerInvariant()] = col;
    }

    void CreateTable(List<Tok> t, Scope sc)
    {
        string table = t[2].T;
        int open = 3, close = Rw.Match(t, open);
        var defs = new List<string>(); var rv = new List<string>(); var rec = new List<(string, string)>();
        foreach (var d in Rw.Split(t, open + 1, close))
        {
            var s = Def(d, rv, rec, sc);
            if (s != null) defs.Add(s);
        }
        Raw($"CREATE {(table.StartsWith('#') ? "TEMP " : "")}TABLE {Rw.Ident(table)} ({string.Join(", ", defs)})");
        AfterDdl(table, rv, rec);
    }

    void AfterDdl(string table, List<string> rv, List<(string col, string decl)> rec)
    {
        identCache.Clear();
        foreach (var c in rv)
            Raw($"CREATE OR REPLACE TRIGGER {Rw.Ident("tsql_rv_" + table.TrimStart('#') + "_" + c)} BEFORE UPDATE ON {Rw.Ident(table)} FOR EACH ROW EXECUTE FUNCTION tsql_rowversion_bump('{Rw.Ident(c).Trim('"').ToLowerInvariant()}')");
        if (!table.StartsWith('#'))
        {
            Record(table, "", null);
            foreach (var (c, d) in rec) Record(table, c, d);
        }
        Sink.Done(0, false, 0);
    }

    static readonly string[] ConstraintStarts = { "CONSTRAINT", "PRIMARY", "UNIQUE", "FOREIGN", "CHECK" };

    // One column or table constraint of CREATE TABLE / ALTER TABLE ADD.
    string Def(List<Tok> d, List<string> rv, List<(string, string)> rec, Scope sc)
    {
        if (d.Count == 0 || d[0].Is("INDEX")) return null;
        if (d[0].IsAny(ConstraintStarts) && !(d[0].Is("CONSTRAINT") && d.Any(x => x.Is("DEFAULT")))) return Constraint(d);
        string col = d[0].T; int j = 2;
        if (d.Count > 2 && d[2].IsOp("(")) j = Rw.Match(d, 2) + 1;
        var type = d.GetRange(1, j - 1);
        string decl = string.Join("", type.Select(x => x.T)).ToLowerInvariant();
        rec.Add((col, decl));
        string pg = Rw.MapType(type);
        if (type[0].IsIdent && type[0].T.ToLowerInvariant() is "timestamp" or "rowversion") { pg = "bigint DEFAULT nextval('tsql_rowversion')"; rv.Add(col); }
        var rest = new List<Tok>();
        for (int i = j; i < d.Count; i++)
        {
            var x = d[i];
            if (x.Is("IDENTITY"))
            {
                string seed = "";
                if (i + 1 < d.Count && d[i + 1].IsOp("("))
                {
                    int c = Rw.Match(d, i + 1); var a = Rw.Split(d, i + 2, c);
                    seed = $" (START WITH {Rw.Join(a[0])} INCREMENT BY {(a.Count > 1 ? Rw.Join(a[1]) : "1")})"; i = c;
                }
                rest.Add(new Tok(K.Raw, "GENERATED BY DEFAULT AS IDENTITY" + seed)); continue;
            }
            if (x.IsAny("CLUSTERED", "NONCLUSTERED", "ROWGUIDCOL", "SPARSE")) continue;
            if (x.Is("NOT") && i + 1 < d.Count && d[i + 1].Is("FOR")) { i += 2; continue; }
            if (x.Is("WITH") && i + 1 < d.Count && d[i + 1].Is("VALUES")) { i++; continue; }
            rest.Add(x);
        }
        return Rw.Ident(col) + " " + pg + " " + Rw.Join(Rw.Funcs(Subst(rest, sc)));
    }

    static string Constraint(List<Tok> d)
    {
        var o = new List<Tok>();
        for (int i = 0; i < d.Count; i++)
        {
            var x = d[i];
            if (x.IsAny("CLUSTERED", "NONCLUSTERED", "ASC", "DESC")) continue;
            if (x.Is("WITH") && i + 1 < d.Count && d[i + 1].IsOp("(")) { i = Rw.Match(d, i + 1); continue; }
            if (x.Is("ON") && i + 1 < d.Count && !d[i + 1].IsAny("DELETE", "UPDATE")) { i++; continue; }
            if (x.Is("NOT") && i + 1 < d.Count && d[i + 1].Is("FOR")) { i += 2; continue; }
            o.Add(x);
        }
        return Rw.Join(o);
    }

    void AlterTable(List<Tok> t, Scope sc)
    {
        string table = t[2].T; int i = 3;
        if (t[i].IsAny("WITH") && t[i + 1].IsAny("CHECK", "NOCHECK")) i += 2;
        if (t[i].IsAny("CHECK", "NOCHECK") || t[i].Is("ENABLE") || t[i].Is("DISABLE")) { Sink.Done(0, false, 0); return; }
        var parts = new List<string>(); var rv = new List<string>(); var rec = new List<(string, string)>();
        if (t[i].Is("ADD"))
        {
            int s = t[i + 1].Is("COLUMN") ? i + 2 : i + 1;
            foreach (var d in Rw.Split(t, s, t.Count))
            {
                int forIdx = d.FindIndex(x => x.Is("FOR"));
                int dflt = d.FindIndex(x => x.Is("DEFAULT"));
                if (dflt >= 0 && forIdx > dflt && d[0].IsAny("CONSTRAINT", "DEFAULT"))
                    parts.Add($"ALTER COLUMN {Rw.Ident(d[forIdx + 1].T)} SET DEFAULT {Rw.Join(Rw.Funcs(Subst(d.GetRange(dflt + 1, forIdx - dflt - 1), sc)))}");
                else if (d[0].IsAny(ConstraintStarts)) parts.Add("ADD " + Constraint(d));
                else parts.Add("ADD COLUMN " + Def(d, rv, rec, sc));
            }
        }
        else if (t[i].Is("ALTER") && t[i + 1].Is("COLUMN"))
        {
            var d = t.GetRange(i + 2, t.Count - i - 2);
            string col = Rw.Ident(d[0].T); int j = 2;
            if (d.Count > 2 && d[2].IsOp("(")) j = Rw.Match(d, 2) + 1;
            var type = d.GetRange(1, j - 1); string pg = Rw.MapType(type);
            rec.Add((d[0].T, string.Join("", type.Select(x => x.T)).ToLowerInvariant()));
            parts.Add($"ALTER COLUMN {col} TYPE {pg} USING {col}::{pg}");
            if (j < d.Count && d[j].Is("NOT")) parts.Add($"ALTER COLUMN {col} SET NOT NULL");
            else if (j < d.Count && d[j].Is("NULL")) parts.Add($"ALTER COLUMN {col} DROP NOT NULL");
        }
        else if (t[i].Is("DROP"))
        {
            int s = i + 1; string what = "COLUMN";
            if (t[s].IsAny("COLUMN", "CONSTRAINT")) { what = t[s].T.ToUpperInvariant(); s++; }
            foreach (var d in Rw.Split(t, s, t.Count))
            {
                var dfCol = what == "CONSTRAINT" ? Scalar("SELECT name::text FROM tsql_cols WHERE table_name = @t::citext AND 'DF_' || table_name || '_' || name = @n::citext AND column_default IS NOT NULL",
                    ("t", table), ("n", d[0].T)) as string : null;
                parts.Add(dfCol != null ? $"ALTER COLUMN {Rw.Ident(dfCol)} DROP DEFAULT" : $"DROP {what} " + Rw.Join(d));
            }
        }
        else throw new TsqlError(102, "Incorrect syntax near '" + t[i].T + "'.");
        Raw($"ALTER TABLE {Rw.Ident(table)} " + string.Join(", ", parts));
        AfterDdl(table, rv, rec);
    }

    static string IndexName(string table, string name)
    {
        var s = (table.TrimStart('#') + "_" + name).ToLowerInvariant();
        return Rw.Ident(s.Length > 63 ? s[..63] : s);
    }

    void CreateIndex(List<Tok> t)
    {
        int ix = t.FindIndex(x => x.Is("INDEX"));
        string name = t[ix + 1].T, table = t[ix + 3].T;
        int open = ix + 4, close = Rw.Match(t, open);
        var o = t.GetRange(open, close - open + 1);
        int k = close + 1;
        if (k < t.Count && t[k].Is("INCLUDE")) { int c = Rw.Match(t, k + 1); o.AddRange(t.GetRange(k, c - k + 1)); k = c + 1; }
        if (k < t.Count && t[k].Is("WHERE")) { int e = t.FindIndex(k, x => x.Is("WITH") || x.Is("ON")); if (e < 0) e = t.Count; o.AddRange(t.GetRange(k, e - k)); }
        bool unique = t.Take(ix).Any(x => x.Is("UNIQUE"));
        string pgName = IndexName(table, name);
        Raw($"CREATE {(unique ? "UNIQUE " : "")}INDEX {pgName} ON {Rw.Ident(table)} {Rw.Join(o)}");
        Query("INSERT INTO tsql_names(tbl, col, spelling) VALUES (@n, '', @n1) ON CONFLICT (tbl, col) DO UPDATE SET spelling = EXCLUDED.spelling", pgName.Trim('"'), name);
        Sink.Done(0, false, 0);
    }

    void DropIndex(List<Tok> t)
    {
        foreach (var d in Rw.Split(t, 2, t.Count))
        {
            string name, table;
            int on = d.FindIndex(x => x.Is("ON"));
            if (on > 0) { name = d[on - 1].T; table = d[^1].T; } else { name = d[^1].T; table = d[^3].T; }
            Raw($"DROP INDEX {(t[2].Is("IF") ? "IF EXISTS " : "")}{IndexName(table, name)}");
        }
        Sink.Done(0, false, 0);
    }

    void CreateView(List<Tok> t, Scope sc)
    {
        int n = 2; while (n + 2 < t.Count && t[n + 1].IsOp(".")) n += 2;
        string name = t[n].T;
        int asIdx = t.FindIndex(n, x => x.Is("AS"));
        var sel = Subst(t.GetRange(asIdx + 1, t.Count - asIdx - 1), sc);
        if (t[0].Is("ALTER")) Raw($"DROP VIEW IF EXISTS {Rw.Ident(name)}");
        Raw($"CREATE VIEW {Rw.Ident(name)} AS {Rw.Rewrite(sel)}");
        AfterDdl(name, new(), new());
    }
}
