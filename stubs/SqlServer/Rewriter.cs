// SQL Server stand-in: T-SQL tokenizer and the token rewrites that turn T-SQL idioms into PostgreSQL.
using System.Globalization;
using System.Text;

enum K { Word, Name, Str, Num, Op, Var, Bin, Raw }

class Tok
{
    public K K; public string T;
    public Tok(K k, string t) { K = k; T = t; }
    public bool Is(string w) => K == K.Word && string.Equals(T, w, StringComparison.OrdinalIgnoreCase);
    public bool IsAny(params string[] ws) => K == K.Word && ws.Any(w => string.Equals(T, w, StringComparison.OrdinalIgnoreCase));
    public bool IsOp(string o) => K == K.Op && T == o;
    public bool IsIdent => K == K.Word || K == K.Name;
    public override string ToString() => Rw.Emit(this);
}

static class Rw
{
    static readonly HashSet<string> PgReserved = new(StringComparer.OrdinalIgnoreCase) {
        "all","analyse","analyze","and","any","array","as","asc","asymmetric","both","case","cast","check","collate","column","constraint",
        "create","current_catalog","current_date","current_role","current_time","current_timestamp","current_user","default","deferrable",
        "desc","distinct","do","else","end","except","false","fetch","for","foreign","from","grant","group","having","in","initially",
        "intersect","into","lateral","leading","limit","localtime","localtimestamp","not","null","offset","on","only","or","order","placing",
        "primary","references","returning","select","session_user","some","symmetric","table","then","to","trailing","true","union","unique",
        "user","using","variadic","when","where","window","with","authorization","binary","collation","concurrently","cross","current_schema",
        "freeze","full","ilike","inner","is","isnull","join","left","like","natural","notnull","outer","overlaps","right","similar",
        "tablesample","verbose" };

    // ---------- lexer ----------
    public static List<Tok> Lex(string s)
    {
        var r = new List<Tok>(); int i = 0, n = s.Length;
        while (i < n)
        {
            char c = s[i];
            if (char.IsWhiteSpace(c)) { i++; continue; }
            if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
            if (c == '/' && i + 1 < n && s[i + 1] == '*')
            {
                int depth = 0;
                do
                {
                    if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                    else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; }
                    else i++;
                } while (depth > 0 && i < n);
                continue;
            }
            if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
            if (c == '\'' || c == '[' || c == '"')
            {
                char close = c == '[' ? ']' : c; var sb = new StringBuilder(); i++;
                while (i < n)
                {
                    if (s[i] == close) { if (i + 1 < n && s[i + 1] == close) { sb.Append(close); i += 2; continue; } i++; break; }
                    sb.Append(s[i++]);
                }
                r.Add(new Tok(c == '\'' ? K.Str : K.Name, sb.ToString()));
                continue;
            }
            if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
            {
                int st = i; i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++;
                r.Add(new Tok(K.Bin, s.Substring(st + 2, i - st - 2))); continue;
            }
            if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
            {
                int st = i; while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '-' || s[i + 1] == '+') && i + 2 < n && char.IsDigit(s[i + 2]))))
                { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                r.Add(new Tok(K.Num, s.Substring(st, i - st))); continue;
            }
            if (char.IsLetter(c) || c == '_' || c == '#' || c == '@')
            {
                int st = i; i++;
                while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '@' || s[i] == '$')) i++;
                string w = s.Substring(st, i - st);
                r.Add(new Tok(c == '@' ? K.Var : K.Word, w)); continue;
            }
            string two = i + 1 < n ? s.Substring(i, 2) : "";
            if (two is "<>" or "!=" or ">=" or "<=" or "!<" or "!>" or "::" or "||" or "+=" or "-=" or "*=" or "/=")
            { r.Add(new Tok(K.Op, two)); i += 2; continue; }
            r.Add(new Tok(K.Op, c.ToString())); i++;
        }
        return r;
    }

    // ---------- emit ----------
    public static string Emit(Tok t) => t.K switch
    {
        K.Str => "'" + t.T.Replace("'", "''") + "'",
        K.Name => Ident(t.T),
        K.Word => t.T.StartsWith('#') ? "tmp_" + t.T.TrimStart('#') : t.T.Contains('@') ? Ident(t.T) : t.T,
        K.Bin => "'\\x" + t.T + "'::bytea",
        K.Op => t.T == "!<" ? ">=" : t.T == "!>" ? "<=" : t.T,
        _ => t.T
    };

    public static string Ident(string name)
    {
        if (name.StartsWith('#')) name = "tmp_" + name.TrimStart('#');
        bool simple = name.Length > 0 && (char.IsLetter(name[0]) || name[0] == '_') && name.All(ch => char.IsLetterOrDigit(ch) || ch == '_');
        return simple && !PgReserved.Contains(name) ? name : "\"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"";
    }

    public static string Join(IEnumerable<Tok> ts) => string.Join(" ", ts.Select(Emit));

    public static string Literal(object v) => v switch
    {
        null or DBNull => "NULL",
        string s => "'" + s.Replace("'", "''") + "'",
        bool b => b ? "true" : "false",
        DateTime d => "CAST('" + d.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "' AS timestamp)",
        DateTimeOffset d => "CAST('" + d.UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) + "' AS timestamp)",
        TimeSpan ts => "CAST('" + ts.ToString("c", CultureInfo.InvariantCulture) + "' AS time)",
        byte[] b => "'\\x" + Convert.ToHexString(b) + "'::bytea",
        Guid g => "'" + g + "'",
        double d => d.ToString("R", CultureInfo.InvariantCulture),
        float f => f.ToString("R", CultureInfo.InvariantCulture),
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => "'" + v.ToString().Replace("'", "''") + "'"
    };

    // ---------- helpers ----------
    public static int Match(List<Tok> t, int open)
    {
        int d = 0;
        for (int i = open; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++;
            else if (t[i].IsOp(")") && --d == 0) return i;
        }
        throw new TsqlError(102, "Incorrect syntax: missing ')'.");
    }

    public static List<List<Tok>> Split(List<Tok> t, int from, int to, string sep = ",")
    {
        var r = new List<List<Tok>> { new() }; int d = 0;
        for (int i = from; i < to; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            if (d == 0 && t[i].IsOp(sep)) { r.Add(new()); continue; }
            r[^1].Add(t[i]);
        }
        return r;
    }

    public static int Find(List<Tok> t, int from, Func<Tok, bool> f, int to = -1)
    {
        int d = 0; if (to < 0) to = t.Count;
        for (int i = from; i < to; i++)
        {
            if (d == 0 && f(t[i])) return i;
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            if (d < 0) return -1;
        }
        return -1;
    }

    static Tok Raw(string s) => new(K.Raw, s);

    // ---------- type mapping ----------
    public static string MapType(List<Tok> t)
    {
        if (t.Count == 0) return "citext";
        string n = t[0].T.ToLowerInvariant();
        var args = t.Count > 2 && t[1].IsOp("(") ? string.Join("", t.Skip(2).TakeWhile(x => !x.IsOp(")")).Select(x => x.T)) : null;
        return n switch
        {
            "varchar" or "nvarchar" or "char" or "nchar" or "text" or "ntext" or "sysname" or "xml" or "character" => "citext",
            "int" or "integer" => "integer",
            "bigint" => "bigint",
            "smallint" or "tinyint" => "smallint",
            "bit" => "boolean",
            "decimal" or "numeric" or "dec" => "numeric(" + (args ?? "18,0") + ")",
            "money" or "smallmoney" => "numeric(19,4)",
            "float" => "double precision",
            "real" => "real",
            "datetime" or "smalldatetime" or "datetime2" => "timestamp",
            "datetimeoffset" => "timestamptz",
            "date" => "date",
            "time" => args != null ? "time(" + Math.Min(6, int.Parse(args)) + ")" : "time",
            "uniqueidentifier" => "uuid",
            "varbinary" or "binary" or "image" or "rowversion" or "timestamp" => "bytea",
            _ => Join(t)
        };
    }

    public static bool IsCharType(List<Tok> t) => t.Count > 0 && t[0].IsAny("varchar", "nvarchar", "char", "nchar", "text", "ntext", "sysname");
    static int? TypeLen(List<Tok> t) => t.Count > 2 && t[1].IsOp("(") && t[2].K == K.Num ? int.Parse(t[2].T) : null;

    // ---------- statement rewrite ----------
    public static string Rewrite(List<Tok> t)
    {
        // OPENQUERY(linked, 'query'): the linked server's query runs as a derived table, on its own schema's tables where it has
        // one here (LinkedSchemas), else on this database's, which stand in for its tables.
        for (int i = 0; i + 5 < t.Count; i++)
            if (t[i].Is("OPENQUERY") && t[i + 1].IsOp("(") && t[i + 4].K == K.Str && t[i + 5].IsOp(")"))
            {
                var q = Join(LinkedQuery(Lex(t[i + 4].T), LinkedSchemas.Contains(t[i + 2].T) ? t[i + 2].T.ToLowerInvariant() : null));
                t.RemoveRange(i, 6);
                t.Insert(i, Raw("(" + q + ") AS openquery" + i));
            }
        t = Cleanup(t);
        t = SelectAlias(t);
        t = ForXml(t);
        t = XmlSplit(t);
        t = Top(t);
        t = Funcs(t);
        t = UnionOrder(t);
        t = UnionLiterals(t);
        if (t.Count > 1 && t[0].Is("DELETE") && !t[1].Is("FROM")) t.Insert(1, new Tok(K.Word, "FROM"));
        int into = t[0].IsAny("SELECT", "WITH") ? Find(t, 1, x => x.Is("INTO")) : -1;
        if (into > 0 && !t[into - 1].Is("INSERT") && into + 1 < t.Count && t[into + 1].T.StartsWith('#')) t.Insert(into + 1, new Tok(K.Word, "TEMP"));
        // WITH x AS (... FROM x ...): a CTE that names itself is recursive, which PostgreSQL wants said
        int cteAs = t[0].Is("WITH") && t.Count > 3 && t[1].IsIdent ? Find(t, 2, x => x.Is("AS")) : -1;
        if (cteAs > 0 && cteAs + 1 < t.Count && t[cteAs + 1].IsOp("(") && t.GetRange(cteAs + 2, Match(t, cteAs + 1) - cteAs - 2).Any(x => x.IsIdent && x.T.Equals(t[1].T, StringComparison.OrdinalIgnoreCase)))
            t.Insert(1, new Tok(K.Word, "RECURSIVE"));
        if (t.Count > 1 && t[0].Is("INSERT") && !t[1].Is("INTO")) t.Insert(1, new Tok(K.Word, "INTO"));
        int values = t[0].Is("INSERT") ? Find(t, 1, x => x.Is("VALUES")) : -1;
        for (int i = values + 2, d = 1; values > 0 && i + 1 < t.Count && d > 0; i++)
        {   // an empty value goes as citext: stored into an int column it is 0, as in SQL Server
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 1 && t[i].K == K.Str && t[i].T == "" && (t[i - 1].IsOp("(") || t[i - 1].IsOp(",")) && (t[i + 1].IsOp(",") || t[i + 1].IsOp(")"))) t[i] = Raw("''::citext");
        }
        if (t.Count > 3 && t[0].Is("UPDATE") && t[1].IsIdent && t[2].Is("SET")) t = UpdateFrom(t);
        return Join(t);
    }

    // The linked servers whose tables are their own schema's here (made in Compat): the PBX's database.
    static readonly HashSet<string> LinkedSchemas = new(StringComparer.OrdinalIgnoreCase) { "sanippbx" };

    // A linked server's query, in MySQL: its CONVERT(x, type) is CAST(x AS type) (SIGNED a bigint); a table that it reads
    // (FROM t, JOIN t) is the schema's, where there is one.
    static List<Tok> LinkedQuery(List<Tok> t, string schema)
    {
        var o = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].Is("CONVERT") && i + 1 < t.Count && t[i + 1].IsOp("("))
            {
                int close = Match(t, i + 1); var a = Split(t, i + 2, close);
                o.Add(Raw("CAST(" + Join(LinkedQuery(a[0], schema)) + " AS " + (a[1][0].IsAny("SIGNED", "UNSIGNED") ? "bigint" : MapType(a[1])) + ")")); i = close; continue;
            }
            if (schema != null && i > 0 && t[i - 1].IsAny("FROM", "JOIN") && t[i].IsIdent && !(i + 1 < t.Count && (t[i + 1].IsOp(".") || t[i + 1].IsOp("("))))
            { o.Add(Raw(schema + "." + Emit(t[i]))); continue; }
            o.Add(t[i]);
        }
        return o;
    }

    // SELECT [a] = expr, ..: T-SQL's other way to name a select item, which PostgreSQL would read as a comparison.
    static List<Tok> SelectAlias(List<Tok> t)
    {
        for (int s = 0; s < t.Count; s++)
        {
            if (!t[s].Is("SELECT")) continue;
            for (int i = s + 1, start = i, d = 0; i <= t.Count && d >= 0; i++)
            {
                if (i < t.Count && t[i].IsOp("(")) { d++; continue; }
                if (i < t.Count && t[i].IsOp(")") && --d >= 0) continue;
                if (i < t.Count && (d > 0 || d == 0 && !t[i].IsOp(",") && !t[i].IsAny("FROM", "INTO", "WHERE", "UNION", "GROUP", "ORDER", "HAVING"))) continue;
                if (i - start > 2 && t[start].IsIdent && t[start + 1].IsOp("=") && !t[start + 2].IsOp("="))
                {
                    var alias = t[start];
                    t.RemoveRange(start, 2);
                    t.Insert(i - 2, new Tok(K.Word, "AS"));
                    t.Insert(i - 1, alias);
                }
                if (i == t.Count || !t[i].IsOp(",")) break;
                start = i + 1;
            }
        }
        return t;
    }

    // SELECT DISTINCT a, 'False' x .. UNION SELECT ..: SQL Server turns a literal into the other select's column type, where
    // PostgreSQL types a DISTINCT select's literal as text first. A UNION drops repeats itself, so its selects go without
    // DISTINCT; a '' item goes as NULL, which takes any column's type ('' into an int column is no number to PostgreSQL).
    static List<Tok> UnionLiterals(List<Tok> t)
    {
        if (!t[0].Is("SELECT")) return t;
        int d = 0; bool union = false;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && t[i].Is("UNION")) { if (i + 1 < t.Count && t[i + 1].Is("ALL")) return t; union = true; }
            else if (d == 0 && t[i].IsAny("LIMIT", "OFFSET", "FETCH", "INTO")) return t;
        }
        for (int i = 0; union && i + 1 < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && t[i].Is("SELECT") && t[i + 1].Is("DISTINCT")) t.RemoveAt(i + 1);
            else if (d == 0 && t[i].K == K.Str && t[i].T == "" && (t[i - 1].IsOp(",") || t[i - 1].Is("SELECT")) && (t[i + 1].IsOp(",") || t[i + 1].IsIdent)) t[i] = Raw("NULL");
        }
        return t;
    }

    // SELECT t.a x ... UNION SELECT ... ORDER BY a: SQL Server takes a column that the first select list gives under another
    // name; PostgreSQL orders a UNION only by its output names, so the column goes by that name.
    static List<Tok> UnionOrder(List<Tok> t)
    {
        if (!t[0].Is("SELECT")) return t;
        int d = 0, from = -1, union = -1, order = -1;
        for (int i = 0; i < t.Count; i++)
        {
            if (t[i].IsOp("(")) d++; else if (t[i].IsOp(")")) d--;
            else if (d == 0 && from < 0 && t[i].Is("FROM")) from = i;
            else if (d == 0 && t[i].Is("UNION")) union = i;
            else if (d == 0 && union > 0 && i + 1 < t.Count && t[i].Is("ORDER") && t[i + 1].Is("BY")) order = i + 2;
        }
        if (from < 0 || union < 0 || order < 0) return t;
        var names = new Dictionary<string, Tok>(StringComparer.OrdinalIgnoreCase); var outs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var item in Split(t, 1, from))
        {
            var alias = item[^1]; outs.Add(alias.T);
            int e = item.Count - (item.Count > 2 && item[^2].Is("AS") ? 3 : 2);
            if (e >= 0 && item[e].IsIdent && (e == 0 || item[e - 1].IsOp(".")) && alias.IsIdent && !alias.T.Equals(item[e].T, StringComparison.OrdinalIgnoreCase)) names.TryAdd(item[e].T, alias);
        }
        for (int i = order; i < t.Count; i++)
            if (t[i].IsIdent && names.TryGetValue(t[i].T, out var a) && !outs.Contains(t[i].T) && !t[i - 1].IsOp(".") && (i + 1 == t.Count || !t[i + 1].IsOp("."))) t[i] = a;
        return t;
    }

    // UPDATE t SET .. FROM a, t x WHERE ..: SQL Server updates the FROM's one t (as x); PostgreSQL would join a second t.
    static List<Tok> UpdateFrom(List<Tok> t)
    {
        int from = Find(t, 3, x => x.Is("FROM")); if (from < 0) return t;
        int end = Find(t, from + 1, x => x.IsAny("WHERE", "OPTION")); if (end < 0) end = t.Count;
        var items = Split(t, from + 1, end);
        var self = items.FindIndex(i => i.Count is 2 or 3 && i[0].IsIdent && string.Equals(i[0].T, t[1].T, StringComparison.OrdinalIgnoreCase) && i[^1].IsIdent && !i[^1].IsAny("JOIN", "ON"));
        if (self < 0 && items.Count == 1) return UpdateJoin(t, from, end);
        if (self < 0 || items.Count < 2) return t;
        var alias = items[self][^1]; items.RemoveAt(self);
        var r = new List<Tok> { t[0], t[1], new(K.Word, "AS"), alias };
        r.AddRange(t.GetRange(2, from - 1));
        for (int i = 0; i < items.Count; i++) { if (i > 0) r.Add(new(K.Op, ",")); r.AddRange(items[i]); }
        r.AddRange(t.GetRange(end, t.Count - end));
        return r;
    }

    // UPDATE t SET .. FROM a JOIN t [x] ON c1 JOIN b ON c2 WHERE w (inner joins only): PostgreSQL may not join the
    // target in FROM nor name it in an ON, so -> UPDATE t [AS x] SET .. FROM a, b WHERE c1 AND c2 AND (w).
    static List<Tok> UpdateJoin(List<Tok> t, int from, int end)
    {
        var refs = new List<List<Tok>>(); var conds = new List<List<Tok>>(); var cur = new List<Tok>(); bool inOn = false; int d = 0;
        for (int i = from + 1; i < end; i++)
        {
            var x = t[i];
            if (x.IsOp("(")) d++; else if (x.IsOp(")")) d--;
            if (d == 0 && x.IsAny("LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "APPLY")) return t;
            if (d == 0 && (x.Is("JOIN") || x.Is("INNER"))) { if (x.Is("INNER")) i++; if (!inOn) refs.Add(cur); cur = new(); inOn = false; continue; }
            if (d == 0 && x.Is("ON")) { refs.Add(cur); cur = new(); conds.Add(cur); inOn = true; continue; }
            cur.Add(x);
        }
        if (!inOn) refs.Add(cur);
        int self = refs.FindIndex(r => r.Count is 1 or 2 or 3 && string.Equals(r[0].T, t[1].T, StringComparison.OrdinalIgnoreCase));
        if (self < 0 || refs.Count < 2) return t;
        var head = new List<Tok> { t[0], t[1] };
        if (refs[self].Count > 1) { head.Add(new(K.Word, "AS")); head.Add(refs[self][^1]); }
        refs.RemoveAt(self);
        var r = new List<Tok>(head); r.AddRange(t.GetRange(2, from - 1));
        for (int i = 0; i < refs.Count; i++) { if (i > 0) r.Add(new(K.Op, ",")); r.AddRange(refs[i]); }
        r.Add(new(K.Word, "WHERE"));
        for (int i = 0; i < conds.Count; i++) { if (i > 0) r.Add(new(K.Word, "AND")); r.Add(new(K.Op, "(")); r.AddRange(conds[i]); r.Add(new(K.Op, ")")); }
        if (end < t.Count && t[end].Is("WHERE"))
        {
            int stop = Find(t, end + 1, x => x.Is("OPTION")); if (stop < 0) stop = t.Count;
            r.Add(new(K.Word, "AND")); r.Add(new(K.Op, "(")); r.AddRange(t.GetRange(end + 1, stop - end - 1)); r.Add(new(K.Op, ")"));
            end = stop;
        }
        r.AddRange(t.GetRange(end, t.Count - end));
        return r;
    }

    // [database].dbo., dbo., WITH (NOLOCK), (NOLOCK), COLLATE x, OPTION (..), INFORMATION_SCHEMA
    static readonly string[] Hints = { "nolock", "readpast", "rowlock", "updlock", "holdlock", "tablock", "tablockx", "readuncommitted", "readcommitted", "xlock", "paglock", "index", "forceseek", "noexpand" };
    public static List<Tok> Cleanup(List<Tok> t)
    {
        var o = new List<Tok>(); bool set = false;
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.IsAny("SET", "WHERE", "FROM", "ON")) set = x.Is("SET");
            // col = '' in a condition: typed citext, so that a number column compares it as SQL Server does ('' is 0).
            if (!set && x.K == K.Str && x.T == "" && i > 0 && (t[i - 1].IsOp("=") || t[i - 1].IsOp("<>") || t[i - 1].IsOp("!="))) { o.Add(new Tok(K.Raw, "''::citext")); continue; }
            if (x.IsIdent && x.T.Equals("dbo", StringComparison.OrdinalIgnoreCase) && i + 1 < t.Count && t[i + 1].IsOp("."))
            {   // server.db.dbo.t and db.dbo.t: linked servers' and other databases' tables stand in this one database
                while (o.Count >= 2 && o[^1].IsOp(".") && o[^2].IsIdent) o.RemoveRange(o.Count - 2, 2);
                i++; continue;
            }
            if (x.Is("WITH") && i + 2 < t.Count && t[i + 1].IsOp("(") && t[i + 2].IsAny(Hints)) { i = Match(t, i + 1); continue; }
            if (x.IsOp("(") && i + 2 < t.Count && t[i + 1].IsAny(Hints) && t[i + 2].IsOp(")") && i > 0 && t[i - 1].IsIdent) { i += 2; continue; }
            if (x.Is("COLLATE") && i + 1 < t.Count) { i++; continue; }
            if (x.Is("OPTION") && i + 1 < t.Count && t[i + 1].IsOp("(")) { i = Match(t, i + 1); continue; }   // OPTION (MAXRECURSION 0): PostgreSQL has no such limit
            // LIKE 'temp[0-9]%' (a character class): SIMILAR TO, which takes the same %, _ and [..] (its other specials escaped).
            if (x.Is("LIKE") && i + 1 < t.Count && t[i + 1].K == K.Str && t[i + 1].T.Contains('[')) { o.Add(new Tok(K.Raw, "SIMILAR TO")); o.Add(new Tok(K.Str, System.Text.RegularExpressions.Regex.Replace(t[++i].T, @"[|*+?{}()]", @"\$0"))); continue; }
            if (x.Is("WITH") && i + 1 < t.Count && t[i + 1].IsAny("CUBE", "ROLLUP"))
            {   // GROUP BY a, b WITH CUBE: PostgreSQL says GROUP BY CUBE (a, b)
                int b = o.Count - 1, d = 0;
                for (; b > 0; b--) { if (o[b].IsOp(")")) d++; else if (o[b].IsOp("(")) d--; else if (d == 0 && o[b].Is("BY") && o[b - 1].Is("GROUP")) break; }
                o.InsertRange(b + 1, new[] { new Tok(K.Word, t[i + 1].T.ToUpperInvariant()), new Tok(K.Op, "(") }); o.Add(new Tok(K.Op, ")")); i++; continue;
            }
            if (x.IsIdent && x.T.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)) { o.Add(new Tok(K.Word, "tsql_information_schema")); continue; }
            if (x.Is("FORMAT") && i + 1 < t.Count && t[i + 1].IsOp("(")) { o.Add(new Tok(K.Word, "tsql_format")); continue; }
            // {d 'yyyy-mm-dd'}, {t ..}, {ts ..}: the ODBC escape of a date or time literal is the literal.
            if (x.IsOp("{") && i + 3 < t.Count && t[i + 1].IsAny("d", "t", "ts") && t[i + 2].K == K.Str && t[i + 3].IsOp("}")) { o.Add(t[i + 2]); i += 3; continue; }
            o.Add(x);
        }
        return o;
    }

    // SELECT [DISTINCT] TOP n ... -> ... LIMIT n at the end of that query level
    static List<Tok> Top(List<Tok> t)
    {
        var o = new List<Tok>(); var limits = new Stack<List<Tok>>(); limits.Push(null);
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.IsOp("(")) { limits.Push(null); o.Add(x); continue; }
            if (x.IsOp(")")) { var l = limits.Count > 1 ? limits.Pop() : null; if (l != null) { o.Add(new Tok(K.Word, "LIMIT")); o.AddRange(l); } o.Add(x); continue; }
            if (x.Is("SELECT"))
            {
                o.Add(x);
                int j = i + 1;
                if (j < t.Count && t[j].IsAny("DISTINCT", "ALL")) o.Add(t[j++]);
                if (j < t.Count && t[j].Is("TOP"))
                {
                    List<Tok> n;
                    if (t[j + 1].IsOp("(")) { int c = Match(t, j + 1); n = t.GetRange(j + 1, c - j); j = c + 1; }
                    else { n = new List<Tok> { t[j + 1] }; j += 2; }
                    if (j < t.Count && t[j].Is("PERCENT")) j++;
                    if (j + 1 < t.Count && t[j].Is("WITH") && t[j + 1].Is("TIES")) j += 2;
                    limits.Pop(); limits.Push(n);
                }
                i = j - 1; continue;
            }
            o.Add(x);
        }
        var root = limits.Last();
        if (root != null) { o.Add(new Tok(K.Word, "LIMIT")); o.AddRange(root); }
        return o;
    }

    // (SELECT ',' + x FROM t [ORDER BY ..] FOR XML PATH('')) -> (SELECT string_agg(.., '' ORDER BY ..) FROM t)
    static List<Tok> ForXml(List<Tok> t)
    {
        for (int f = 0; f + 2 < t.Count; f++)
        {
            if (!(t[f].Is("FOR") && t[f + 1].Is("XML") && t[f + 2].Is("PATH"))) continue;
            int end = Match(t, f + 3) + 1;
            int open = f - 1, d = 0;
            for (; open >= 0; open--) { if (t[open].IsOp(")")) d++; else if (t[open].IsOp("(")) { if (d == 0) break; d--; } }
            int sel = open + 1;
            int from = Find(t, sel + 1, x => x.Is("FROM"), f); if (from < 0) from = f;
            int ord = Find(t, sel + 1, x => x.Is("ORDER"), f);
            var items = Split(t, sel + 1, from).Select(it =>
            {
                int asIdx = it.FindLastIndex(x => x.Is("AS"));
                if (asIdx > 0 && asIdx == it.Count - 2) it = it.GetRange(0, asIdx);
                return "CAST((" + Join(it) + ") AS text)";
            });
            var n = new List<Tok>(t.GetRange(0, sel + 1));
            n.Add(Raw("string_agg(" + string.Join(" || ", items) + ", ''" + (ord > 0 ? " " + Join(t.GetRange(ord, f - ord)) : "") + ")"));
            n.AddRange(t.GetRange(from, (ord > 0 ? ord : f) - from));
            n.AddRange(t.GetRange(end, t.Count - end));
            t = n; f = 0;
        }
        return t;
    }

    // SELECT S.a.value('.', 'T') AS x FROM (SELECT CAST('<M>' + REPLACE(col, sep, '</M><M>') + '</M>' AS XML) AS String FROM t ..) AS A
    // CROSS APPLY String.nodes('/M') AS S(a)  ->  SELECT unnest(string_to_array(CAST(col AS text), sep)) AS x FROM t ..
    static List<Tok> XmlSplit(List<Tok> t)
    {
        for (int c = 0; c + 12 < t.Count; c++)
        {
            if (!(t[c].Is("CROSS") && t[c + 1].Is("APPLY") && t[c + 3].IsOp(".") && t[c + 4].Is("nodes") && t[c + 8].Is("AS"))) continue;
            int end = Match(t, c + 10) + 1, close = c - 3;
            if (!t[close].IsOp(")")) continue;
            int open = close; for (int d = 0; open >= 0; open--) { if (t[open].IsOp(")")) d++; else if (t[open].IsOp("(") && --d == 0) break; }
            int rep = t.FindIndex(open, close - open, x => x.Is("REPLACE")), from = Find(t, open + 1, x => x.Is("FROM"), close);
            int sel = open - 1; while (sel > 0 && !t[sel].Is("SELECT")) sel--;
            int asx = Find(t, sel, x => x.Is("AS"), open);
            if (rep < 0 || from < 0 || asx < 0 || !t[open - 1].Is("FROM")) continue;
            var args = Split(t, rep + 2, Match(t, rep + 1));
            var n = new List<Tok>(t.GetRange(0, sel + 1));
            n.Add(Raw("unnest(string_to_array(CAST(" + Join(args[0]) + " AS text), " + Join(args[1]) + "))"));
            n.AddRange(t.GetRange(asx, 2));
            n.AddRange(t.GetRange(from, close - from));
            n.AddRange(t.GetRange(end, t.Count - end));
            t = n;
        }
        return t;
    }

    // CONVERT, CAST, DATEDIFF/DATEADD/DATEPART/DATENAME units, IIF, CHAR()
    static readonly string[] DateFns = { "datediff", "dateadd", "datepart", "datename", "datediff_big" };
    public static List<Tok> Funcs(List<Tok> t)
    {
        var o = new List<Tok>();
        for (int i = 0; i < t.Count; i++)
        {
            var x = t[i];
            if (x.K == K.Word && i + 1 < t.Count && t[i + 1].IsOp("(") && !(i > 0 && t[i - 1].IsOp(".")))
            {
                string w = x.T.ToLowerInvariant();
                if (w == "count" && Rw.Match(t, i + 1) is int cc && !(cc + 1 < t.Count && t[cc + 1].Is("OVER")))
                {
                    o.Add(Raw("CAST(count(" + Join(Funcs(t.GetRange(i + 2, cc - i - 2))) + ") AS integer)")); i = cc; continue;
                }
                // AVG of whole numbers is a whole number (truncated), as SQL Server gives it: sum / count, in the argument's type.
                if (w == "avg" && Rw.Match(t, i + 1) is int ac && !(ac + 1 < t.Count && t[ac + 1].Is("OVER")))
                {
                    var a = Join(Funcs(t.GetRange(i + 2, ac - i - 2))); o.Add(Raw("(sum(" + a + ") / NULLIF(count(" + a + "), 0))")); i = ac; continue;
                }
                if (w is "convert" or "try_convert" or "cast" or "try_cast" or "iif" or "char" or "nchar" || DateFns.Contains(w))
                {
                    int close = Match(t, i + 1);
                    var args = Split(t, i + 2, close);
                    string s;
                    if (w is "cast" or "try_cast")
                    {
                        var a = args[0]; int asIdx = a.FindLastIndex(y => y.Is("AS"));
                        s = Conv(a.GetRange(asIdx + 1, a.Count - asIdx - 1), Funcs(a.GetRange(0, asIdx)), null);
                    }
                    else if (w is "convert" or "try_convert") s = Conv(args[0], Funcs(args[1]), args.Count > 2 ? Join(Funcs(args[2])) : null);
                    else if (w == "iif") s = "CASE WHEN " + Join(Funcs(args[0])) + " THEN " + Join(Funcs(args[1])) + " ELSE " + Join(Funcs(args[2])) + " END";
                    else if (w is "char" or "nchar") s = "chr(" + Join(Funcs(args[0])) + ")";
                    else
                    {
                        if (args[0].Count == 1 && args[0][0].IsIdent) args[0] = new List<Tok> { new Tok(K.Str, args[0][0].T) };
                        // A time-only literal as a date ('00:00:00') is that time on 1900-01-01, as SQL Server reads it.
                        for (int a = 1; a < args.Count; a++)
                            if (args[a].Count == 1 && args[a][0].K == K.Str && System.Text.RegularExpressions.Regex.IsMatch(args[a][0].T, @"^\d{1,2}:\d{2}(:\d{2}(\.\d+)?)?$")) args[a] = new List<Tok> { new Tok(K.Str, "1900-01-01 " + args[a][0].T) };
                        // A whole number as a date is that many days after 1900-01-01 (DATEADD(month, DATEDIFF(month, 0, GETDATE()), 0)).
                        for (int a = w == "dateadd" ? 2 : 1; a < args.Count; a++)
                            if (args[a].Count == 1 && args[a][0].K == K.Num && int.TryParse(args[a][0].T, out int days)) args[a] = new List<Tok> { new Tok(K.Str, new DateTime(1900, 1, 1).AddDays(days).ToString("yyyy-MM-dd")) };
                        s = (w == "datediff_big" ? "datediff" : w) + "(" + string.Join(", ", args.Select(a => Join(Funcs(a)))) + ")";
                    }
                    o.Add(Raw(s)); i = close; continue;
                }
            }
            // 'abc ' = 'abc' (a variable's value met with a string): two strings compare as citext, without regard to case or trailing spaces.
            if (IsString(x) && i + 2 < t.Count && (t[i + 1].IsOp("=") || t[i + 1].IsOp("<>") || t[i + 1].IsOp("!=")) && IsString(t[i + 2])) { o.Add(Raw("CAST(" + Emit(x) + " AS citext)")); continue; }
            // An empty literal compared with a column is typed citext, so a bit column meets '' as SQL Server's 0.
            if (x.K == K.Str && x.T == "" && i > 0 && (t[i - 1].IsOp("=") || t[i - 1].IsOp("<>") || t[i - 1].IsOp("!="))) { o.Add(Raw("''::citext")); continue; }
            o.Add(x);
        }
        return o;
    }

    static bool IsString(Tok x) => x.K == K.Str || x.K == K.Raw && x.T.Length > 1 && x.T[0] == '\'' && x.T[^1] == '\'';

    static string Conv(List<Tok> type, List<Tok> expr, string style)
    {
        string e = Join(expr);
        if (IsCharType(type))
        {
            string s = "tsql_str(" + e + ", " + (style ?? "NULL") + ")";
            var len = TypeLen(type);
            if (len != null) s = "left(" + s + ", " + len + ")";
            return "CAST(" + s + " AS citext)";
        }
        string pg = MapType(type);
        if (pg is "timestamp" or "date" && style != null) return "CAST(tsql_todate(" + e + ", " + style + ") AS " + pg + ")";
        return "CAST(" + e + " AS " + pg + ")";
    }

    static readonly HashSet<string> Keywords = new() { "select", "from", "where", "case", "when", "then", "else", "end", "and", "or", "not", "null",
        "as", "on", "join", "inner", "outer", "group", "order", "by", "having", "top", "distinct", "in", "is", "like", "between", "exists", "union",
        "all", "insert", "into", "values", "update", "set", "delete", "over", "asc", "desc", "limit", "true", "false" };

    // Names used in the query text (not as function names): lower -> spelling; and names used as functions.
    public static (Dictionary<string, string> names, HashSet<string> funcs) Spellings(List<Tok> t)
    {
        var names = new Dictionary<string, string>(); var funcs = new HashSet<string>(); var aliases = new HashSet<string>();
        for (int i = 0; i < t.Count; i++)
        {
            // OPENQUERY(linked, 'query'): the linked server's query names its columns too
            if (t[i].K == K.Str && i > 3 && t[i - 4].Is("OPENQUERY")) foreach (var (l2, n2) in Spellings(Lex(t[i].T)).names) names.TryAdd(l2, n2);
            if (!t[i].IsIdent) continue;
            string l = t[i].T.ToLowerInvariant();
            if (t[i].K == K.Word && i + 1 < t.Count && t[i + 1].IsOp("(")) { funcs.Add(l); continue; }
            if (t[i].K == K.Word && Keywords.Contains(l)) continue;
            // a select item's alias (x AS Name, x [Name]) names its column as written, though x spells it otherwise; the first one stands
            bool alias = i > 1 && (t[i - 1].IsAny("AS", "END") || t[i - 1].K is K.Str or K.Num || t[i - 1].IsIdent && !Keywords.Contains(t[i - 1].T.ToLowerInvariant()) || t[i - 1].IsOp(")"))
                && (i + 1 == t.Count || t[i + 1].IsOp(",") || t[i + 1].IsAny("FROM", "INTO"));
            if (alias && aliases.Add(l)) names[l] = t[i].T; else names.TryAdd(l, t[i].T);
        }
        return (names, funcs);
    }
}

class TsqlError : Exception
{
    public int Number; public byte Class;
    public TsqlError(int number, string msg, byte cls = 16) : base(msg) { Number = number; Class = cls; }
}
