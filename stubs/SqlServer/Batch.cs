// SQL Server stand-in: splits a T-SQL batch into statements and control-flow blocks (IF/ELSE, BEGIN/END, WHILE).
abstract class Node { }
class Stmt : Node { public List<Tok> T; public Stmt(List<Tok> t) { T = t; } }
class IfNode : Node { public List<Tok> Cond; public Node Then, Else; }
class WhileNode : Node { public List<Tok> Cond; public Node Body; }
class BlockNode : Node { public List<Node> Body = new(); }
class TryNode : Node { public BlockNode Try = new(), Catch = new(); }

static class Parser
{
    static readonly HashSet<string> Starts = new(StringComparer.OrdinalIgnoreCase) {
        "select","insert","update","delete","if","else","begin","end","declare","set","exec","execute","create","alter","drop",
        "truncate","print","return","while","commit","rollback","raiserror","throw","use","grant","break","continue","with","merge","save" };
    static readonly string[] ObjectKinds = { "TABLE", "PROC", "PROCEDURE", "VIEW", "INDEX", "TRIGGER", "FUNCTION", "DATABASE", "SCHEMA", "UNIQUE", "CLUSTERED", "NONCLUSTERED", "TYPE" };

    public static List<Node> ParseAll(List<Tok> t)
    {
        int i = 0; var r = new List<Node>();
        while (i < t.Count)
        {
            if (t[i].IsOp(";")) { i++; continue; }
            r.Add(Parse(t, ref i));
        }
        return r;
    }

    static Node Parse(List<Tok> t, ref int i)
    {
        if (i >= t.Count) throw new TsqlError(102, "Incorrect syntax near the end of the batch.");
        var x = t[i];
        if (x.Is("BEGIN") && i + 1 < t.Count && t[i + 1].Is("TRY"))
        {
            var n = new TryNode();
            i += 2; Block(t, ref i, n.Try, "TRY");
            if (!(i + 1 < t.Count && t[i].Is("BEGIN") && t[i + 1].Is("CATCH"))) throw new TsqlError(102, "Incorrect syntax: END TRY without BEGIN CATCH.");
            i += 2; Block(t, ref i, n.Catch, "CATCH");
            return n;
        }
        if (x.Is("BEGIN") && !(i + 1 < t.Count && t[i + 1].IsAny("TRAN", "TRANSACTION", "DISTRIBUTED")))
        {
            i++;
            var b = new BlockNode();
            Block(t, ref i, b, null);
            return b;
        }
        if (x.IsAny("IF", "WHILE"))
        {
            i++;
            var cond = Read(t, ref i, true);
            var body = Parse(t, ref i);
            while (i < t.Count && t[i].IsOp(";")) i++;
            if (x.Is("WHILE")) return new WhileNode { Cond = cond, Body = body };
            var n = new IfNode { Cond = cond, Then = body };
            if (i < t.Count && t[i].Is("ELSE")) { i++; n.Else = Parse(t, ref i); }
            return n;
        }
        if (x.IsAny("CREATE", "ALTER") && i + 1 < t.Count && t[i + 1].IsAny("PROC", "PROCEDURE", "TRIGGER", "FUNCTION", "VIEW"))
        {
            var all = t.GetRange(i, t.Count - i); i = t.Count; return new Stmt(all);
        }
        return new Stmt(Read(t, ref i, false));
    }

    // The statements up to END (END TRY, END CATCH).
    static void Block(List<Tok> t, ref int i, BlockNode b, string end)
    {
        while (i < t.Count && !t[i].Is("END"))
        {
            if (t[i].IsOp(";")) { i++; continue; }
            b.Body.Add(Parse(t, ref i));
        }
        if (i >= t.Count) throw new TsqlError(102, "Incorrect syntax: BEGIN without END.");
        i++;
        if (end == null) return;
        if (i >= t.Count || !t[i].Is(end)) throw new TsqlError(102, $"Incorrect syntax: END {end} expected.");
        i++;
    }

    // Reads one statement (or an IF/WHILE condition) up to the next statement start at depth 0.
    static List<Tok> Read(List<Tok> t, ref int i, bool cond)
    {
        int s = i, depth = 0, cases = 0;
        string kind = cond ? "" : t[i].T.ToLowerInvariant();
        bool seenSelect = kind == "select";
        if (!cond) i++;
        for (; i < t.Count; i++)
        {
            var x = t[i];
            if (x.IsOp("(")) { depth++; continue; }
            if (x.IsOp(")")) { depth--; continue; }
            if (depth > 0) continue;
            if (x.IsOp(";")) break;
            if (x.Is("CASE")) { cases++; continue; }
            if (x.IsAny("VALUES", "DEFAULT", "EXEC", "EXECUTE") && kind == "insert" && !seenSelect) { seenSelect = true; continue; }
            if (x.K != K.Word || !Starts.Contains(x.T)) continue;
            var prev = i > s ? t[i - 1] : null;
            var next = i + 1 < t.Count ? t[i + 1] : null;
            string w = x.T.ToLowerInvariant();
            if (w == "end" && cases > 0) { cases--; continue; }
            if (w == "else" && cases > 0) continue;
            if (w == "select")
            {
                if (prev != null && (prev.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT") || prev.IsOp("("))) continue;
                if (!seenSelect && kind is "insert" or "with") { seenSelect = true; continue; }
                break;
            }
            if (w == "set" && kind is "update" or "merge") continue;
            if (w is "insert" or "update" or "delete" && kind == "with" && !seenSelect) { kind = w; continue; }   // WITH cte AS (...) INSERT/UPDATE/DELETE
            if (w is "insert" or "update" or "delete" && prev != null && (prev.IsAny("ON", "FOR", "AFTER", "OF", "THEN", "INSTEAD") || prev.IsOp(","))) continue;
            if (w is "alter" or "drop" or "create" && !(next != null && next.IsAny(ObjectKinds))) continue;
            if (w == "if" && prev != null && prev.IsAny(ObjectKinds)) continue;
            if (w == "with" && !(next != null && next.IsIdent && i + 2 < t.Count && (t[i + 2].Is("AS") || t[i + 2].IsOp("(")) && !next.IsAny("CHECK", "NOCHECK"))) continue;
            if (w == "with" && kind is "create" or "alter") continue;
            break;
        }
        var r = t.GetRange(s, i - s);
        if (i < t.Count && t[i].IsOp(";")) i++;
        if (r.Count == 0) throw new TsqlError(102, "Incorrect syntax near '" + (i < t.Count ? t[i].T : "end of batch") + "'.");
        return r;
    }
}
