// SQL Server stand-in: the TDS 7.x wire protocol (pre-login, login, batches, RPC, transactions, results).
using System.Net.Sockets;
using System.Numerics;
using System.Text;

class TdsConn : ISink
{
    readonly NetworkStream net;
    Session ses;
    int packetSize = 4096;
    byte packetId;
    bool rpc;
    long txId;
    readonly MemoryStream buf = new();
    readonly BinaryWriter w;
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

    public TdsConn(TcpClient c) { net = c.GetStream(); w = new BinaryWriter(buf, Encoding.Unicode); }

    public void Serve()
    {
        try
        {
            var queue = new System.Collections.Concurrent.BlockingCollection<(byte, bool, byte[])>();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var m = ReadMessage();
                        if (m.Item3 == null) break;
                        if (m.Item1 == 0x06) ses?.Cancel();
                        queue.Add(m);
                    }
                }
                catch (Exception) { }
                queue.Add((0, false, null));
            }) { IsBackground = true }.Start();
            while (true)
            {
                var (type, reset, data) = queue.Take();
                if (data == null) break;
                if (reset) ses?.Reset();
                switch (type)
                {
                    case 0x12: PreLogin(); break;
                    case 0x10: Login(data); break;
                    case 0x01: Request(() => { rpc = false; ses.RunBatch(Encoding.Unicode.GetString(data, SkipHeaders(data), data.Length - SkipHeaders(data))); }, false); break;
                    case 0x03: Rpc(data); break;
                    case 0x0E: Request(() => Tm(data), false); break;
                    case 0x07: Request(() => BulkLoad(data), false); break;
                    case 0x06: ses.Cancelled = false; buf.SetLength(0); Done(0xFD, 0x20, 0, 0); Send(); break;
                    default: Error(new TsqlError(50000, "Unsupported TDS packet type " + type)); Done(0xFD, 2, 0, 0); Send(); break;
                }
            }
        }
        catch (Exception e) when (e is IOException or SocketException or EndOfStreamException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { ses?.Dispose(); net.Dispose(); }
    }

    (byte, bool, byte[]) ReadMessage()
    {
        var ms = new MemoryStream(); byte type = 0; bool reset = false, first = true;
        var h = new byte[8];
        while (true)
        {
            if (!Fill(h)) return (0, false, null);
            if (first) { type = h[0]; reset = (h[1] & 0x08) != 0; first = false; }
            int len = (h[2] << 8) | h[3];
            var p = new byte[len - 8];
            if (!Fill(p)) return (0, false, null);
            ms.Write(p);
            if ((h[1] & 1) != 0) return (type, reset, ms.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        int n = 0;
        while (n < b.Length) { int r = net.Read(b, n, b.Length - n); if (r <= 0) return false; n += r; }
        return true;
    }

    void Send()
    {
        var data = buf.ToArray(); buf.SetLength(0);
        int max = packetSize - 8, off = 0;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var h = new byte[] { 4, (byte)(off + n >= data.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, packetId++, 0 };
            net.Write(h); net.Write(data, off, n); off += n;
        } while (off < data.Length);
        net.Flush();
    }

    static int SkipHeaders(byte[] d) => d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0;

    // ---------- login ----------
    void PreLogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
        byte[] hdr = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 4, 4, 0, 38, 0, 1, 0xFF };
        w.Write(hdr); w.Write(new byte[] { 16, 0, 0x07, 0xD0, 0, 0 }); w.Write((byte)2); w.Write((byte)0); w.Write(0); w.Write((byte)0);
        Send();
    }

    void Login(byte[] d)
    {
        int size = BitConverter.ToInt32(d, 8);
        if (size >= 512 && size <= 32767) packetSize = size;
        bool ext = (d[27] & 0x10) != 0;
        int ib = BitConverter.ToUInt16(d, 68), cch = BitConverter.ToUInt16(d, 70);
        string db = cch > 0 ? Encoding.Unicode.GetString(d, ib, cch * 2) : "backend";
        try { ses = new Session(this); }
        catch (Exception e)
        {
            Error(new TsqlError(18456, "Login failed: " + e.Message, 14)); Done(0xFD, 2, 0, 0); Send(); return;
        }
        EnvString(1, db, "master");
        EnvString(2, "us_english", "");
        w.Write((byte)0xE3); w.Write((ushort)(1 + 1 + 5 + 1)); w.Write((byte)7); w.Write((byte)5); w.Write(Collation); w.Write((byte)0);
        EnvString(4, packetSize.ToString(), "4096");
        var prog = "Microsoft SQL Server";
        w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
        w.Write((byte)1); w.Write(new byte[] { 0x74, 0, 0, 4 }); BVarchar(prog); w.Write(new byte[] { 16, 0, 0x07, 0xD0 });
        if (ext) { w.Write((byte)0xAE); w.Write((byte)0xFF); }
        Done(0xFD, 0, 0, 0);
        Send();
    }

    void EnvString(byte type, string nv, string ov)
    {
        w.Write((byte)0xE3); w.Write((ushort)(1 + 1 + nv.Length * 2 + 1 + ov.Length * 2)); w.Write(type); BVarchar(nv); BVarchar(ov);
    }

    // ---------- requests ----------
    void Request(Action run, bool inRpc)
    {
        try { run(); Done(inRpc ? (byte)0xFE : (byte)0xFD, 0, 0, 0); }
        catch (TsqlError e) { Error(e); Done(inRpc ? (byte)0xFE : (byte)0xFD, 2, 0, 0); }
        catch (Exception e) when (e is not IOException and not SocketException)
        {
            if (e is not Npgsql.NpgsqlException) Console.Error.WriteLine(e);
            Error(new TsqlError(50000, e.Message)); Done(inRpc ? (byte)0xFE : (byte)0xFD, 2, 0, 0);
        }
        Send();
    }

    void Tm(byte[] d)
    {
        int p = SkipHeaders(d);
        int req = BitConverter.ToUInt16(d, p);
        if (req == 5) ses.Begin();
        else if (req == 7) { if (ses.TxDepth > 0) { ses.TxDepth = 1; ses.Commit(); } }
        else if (req == 8) { if (ses.TxDepth > 0) ses.Rollback(); }
    }

    void Rpc(byte[] d)
    {
        var r = new TdsReader(d) { Pos = SkipHeaders(d) };
        while (r.Pos < d.Length)
        {
            string name; int nl = r.U16();
            if (nl == 0xFFFF) { int id = r.U16(); name = id == 10 ? "sp_executesql" : "sp_" + id; }
            else name = r.Ucs(nl);
            r.U16();
            var args = new List<Session.Arg>();
            var outputs = new List<(int ord, string name)>();
            while (r.Pos < d.Length && d[r.Pos] != 0x80 && d[r.Pos] != 0xFF && d[r.Pos] != 0xFE)
            {
                string pn = r.Ucs(r.U8()); byte status = r.U8();
                var val = r.Value();
                if ((status & 1) != 0) outputs.Add((args.Count, pn));
                args.Add(new Session.Arg(pn == "" ? null : pn, val, (status & 1) != 0, null));
            }
            if (r.Pos < d.Length) r.U8();
            rpc = true;
            Request(() =>
            {
                var (status, outs) = ses.CallProc(name, args);
                w.Write((byte)0x79); w.Write(status);
                foreach (var (ord, pn) in outputs)
                {
                    var a = args[ord]; object v = null;
                    if (outs.TryGetValue(a.Bound ?? pn, out var ov)) v = ov;
                    var enc = Enc.Pick(new List<object[]> { new[] { v } }, 0);
                    w.Write((byte)0xAC); w.Write((ushort)ord); BVarchar(pn); w.Write((byte)1); w.Write(0); w.Write((ushort)1);
                    enc.TypeInfo(w); enc.Value(w, v);
                }
            }, true);
        }
    }

    // BULK LOAD after "insert bulk": COLMETADATA, ROWs, DONE.
    void BulkLoad(byte[] d)
    {
        var r = new TdsReader(d);
        if (r.U8() != 0x81) throw new TsqlError(4807, "Bulk load data is missing its column metadata.");
        int n = r.U16();
        var types = new TdsReader.TypeInfo[n]; var names = new string[n];
        for (int i = 0; i < n; i++)
        {
            r.I32(); r.U16();
            types[i] = r.Type();
            if (types[i].T is 0x22 or 0x23 or 0x63) r.Ucs(r.U16());
            names[i] = r.Ucs(r.U8());
        }
        var rows = new List<object[]>();
        while (r.Pos < d.Length && d[r.Pos] == 0xD1)
        {
            r.U8();
            var row = new object[n];
            for (int i = 0; i < n; i++)
            {
                if (types[i].T is 0x22 or 0x23 or 0x63) { int p = r.U8(); if (p == 0) { row[i] = null; continue; } r.Bytes(p + 8); }
                row[i] = r.Value(types[i]);
            }
            rows.Add(row);
        }
        ses.BulkInsert(names, rows);
        Done(0xFD, 0x11, 0, rows.Count);
    }

    // ---------- ISink ----------
    public void Rows(Result r)
    {
        var encs = new Enc[r.Names.Length];
        for (int i = 0; i < encs.Length; i++) encs[i] = Enc.Pick(r.Rows, i, r.Types[i], r.Scales[i]);
        w.Write((byte)0x81); w.Write((ushort)encs.Length);
        for (int i = 0; i < encs.Length; i++)
        {
            w.Write(0); w.Write((ushort)0x0009); encs[i].TypeInfo(w); BVarchar(r.Names[i]);
        }
        foreach (var row in r.Rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < encs.Length; i++) encs[i].Value(w, row[i]);
        }
    }

    public void Done(long count, bool hasCount, ushort curCmd) =>
        Done(rpc || ses.InProc ? (byte)0xFF : (byte)0xFD, (ushort)(1 | (hasCount ? 0x10 : 0)), curCmd, count);

    public void Env(byte type)
    {
        w.Write((byte)0xE3);
        if (type == 8) { txId++; w.Write((ushort)11); w.Write(type); w.Write((byte)8); w.Write(txId); w.Write((byte)0); }
        else { w.Write((ushort)11); w.Write(type); w.Write((byte)0); w.Write((byte)8); w.Write(txId); }
    }

    void Done(byte token, ushort status, ushort cmd, long count)
    {
        w.Write(token); w.Write(status); w.Write(cmd); w.Write(count);
    }

    void Error(TsqlError e)
    {
        string msg = e.Message, srv = "localhost";
        w.Write((byte)0xAA); w.Write((ushort)(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + srv.Length * 2 + 1 + 4));
        w.Write(e.Number); w.Write((byte)1); w.Write(e.Class);
        w.Write((ushort)msg.Length); w.Write(Encoding.Unicode.GetBytes(msg)); BVarchar(srv); BVarchar(""); w.Write(1);
    }

    void BVarchar(string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
}

// How one result column is sent: its TDS type and value encoding.
class Enc
{
    byte type; int len; byte scale; bool max;

    public static Enc Pick(List<object[]> rows, int i, Type type = null, int minScale = 0)
    {
        object v = rows.Select(r => r[i]).FirstOrDefault(x => x != null);
        if (v == null && type != null && type != typeof(string) && type != typeof(byte[])) v = Activator.CreateInstance(type);
        switch (v)
        {
            case short: return new Enc { type = 0x26, len = 2 };
            case int: return new Enc { type = 0x26, len = 4 };
            case long: return new Enc { type = 0x26, len = 8 };
            case bool: return new Enc { type = 0x68, len = 1 };
            case float: return new Enc { type = 0x6D, len = 4 };
            case double: return new Enc { type = 0x6D, len = 8 };
            case DateTime: return new Enc { type = 0x6F, len = 8 };
            case decimal:
                int sc = rows.Select(r => r[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).Append(minScale).Max();
                return new Enc { type = 0x6A, len = 17, scale = (byte)sc };
            case byte[]:
            case null when type == typeof(byte[]):
                return new Enc { type = 0xA5, max = rows.Any(r => r[i] is byte[] b && b.Length > 8000), len = 8000 };
            default:
                return new Enc { type = 0xE7, max = rows.Any(r => r[i] != null && Str(r[i]).Length > 4000), len = 8000 };
        }
    }

    static string Str(object v) => v is string s ? s : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);

    public void TypeInfo(BinaryWriter w)
    {
        w.Write(type);
        if (type == 0x6A) { w.Write((byte)17); w.Write((byte)38); w.Write(scale); }
        else if (type is 0xE7 or 0xA5) { w.Write((ushort)(max ? 0xFFFF : len)); if (type == 0xE7) w.Write(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 }); }
        else w.Write((byte)len);
    }

    public void Value(BinaryWriter w, object v)
    {
        if (type is 0xE7 or 0xA5)
        {
            byte[] b = v == null ? null : type == 0xA5 ? (byte[])v : Encoding.Unicode.GetBytes(Str(v));
            if (max)
            {
                if (b == null) { w.Write(ulong.MaxValue); return; }
                w.Write((ulong)b.Length);
                if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                w.Write(0);
            }
            else if (b == null) w.Write((ushort)0xFFFF);
            else { w.Write((ushort)b.Length); w.Write(b); }
            return;
        }
        if (v == null) { w.Write((byte)0); return; }
        w.Write((byte)len);
        switch (type)
        {
            case 0x26:
                long n = Convert.ToInt64(v);
                if (len == 2) w.Write((short)n); else if (len == 4) w.Write((int)n); else w.Write(n);
                break;
            case 0x68: w.Write((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
            case 0x6D: if (len == 4) w.Write(Convert.ToSingle(v)); else w.Write(Convert.ToDouble(v)); break;
            case 0x6F:
                var dt = (DateTime)v;
                int days = (int)(dt.Date - new DateTime(1900, 1, 1)).TotalDays;
                long t300 = (long)Math.Round((dt - dt.Date).Ticks / 10000000.0 * 300);
                if (t300 >= 25920000) { days++; t300 = 0; }
                w.Write(days); w.Write((uint)t300);
                break;
            case 0x6A:
                var d = (decimal)v;
                var bits = decimal.GetBits(d);
                int s = (bits[3] >> 16) & 0xFF;
                var mag = new BigInteger((uint)bits[0]) | (new BigInteger((uint)bits[1]) << 32) | (new BigInteger((uint)bits[2]) << 64);
                mag *= BigInteger.Pow(10, scale - s);
                w.Write((byte)(d < 0 ? 0 : 1));
                var mb = mag.ToByteArray(); var o = new byte[16]; Array.Copy(mb, o, Math.Min(16, mb.Length)); w.Write(o);
                break;
        }
    }
}

record Tvp(List<object[]> Rows);

// Reads RPC parameter values as the client sends them.
class TdsReader
{
    readonly byte[] d; public int Pos;
    public TdsReader(byte[] data) { d = data; }
    public byte U8() => d[Pos++];
    public int U16() { int v = BitConverter.ToUInt16(d, Pos); Pos += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(d, Pos); Pos += 4; return v; }
    public byte[] Bytes(int n) { var b = d.AsSpan(Pos, n).ToArray(); Pos += n; return b; }
    public string Ucs(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));

    static readonly Encoding Latin1 = Encoding.Latin1;

    public record struct TypeInfo(byte T, int MaxLen, byte Scale);

    public TypeInfo Type()
    {
        byte t = U8(); int maxLen = 0; byte scale = 0;
        switch (t)
        {
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: maxLen = U8(); break;
            case 0x6A: case 0x6C: maxLen = U8(); U8(); scale = U8(); break;
            case 0x29: case 0x2A: case 0x2B: scale = U8(); break;
            case 0xA7: case 0xAF: case 0xE7: case 0xEF: maxLen = U16(); Pos += 5; break;
            case 0xA5: case 0xAD: maxLen = U16(); break;
            case 0x23: case 0x63: I32(); Pos += 5; break;
            case 0x22: I32(); break;
            case 0xF1: U8(); maxLen = 0xFFFF; break;
            case 0x1F: case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x3B: case 0x3E: case 0x3D: case 0x3A: case 0x3C: case 0x7A: case 0x28: break;
            default: throw new TsqlError(8009, "Unsupported parameter type 0x" + t.ToString("X2") + ".");
        }
        return new TypeInfo(t, maxLen, scale);
    }

    public object Value() => d[Pos] == 0xF3 ? Tvp() : Value(Type());

    // A table-valued parameter: its type's name (the procedure's parameter names the type), its columns' types (a column sent
    // as default has no value in the rows), its rows.
    Tvp Tvp()
    {
        Pos++;
        Ucs(U8()); Ucs(U8()); Ucs(U8());
        var cols = new List<(TypeInfo ti, bool dflt)>();
        int n = U16();
        for (int i = 0; n != 0xFFFF && i < n; i++) { I32(); int flags = U16(); var ti = Type(); Ucs(U8()); cols.Add((ti, (flags & 0x200) != 0)); }
        while (d[Pos] != 0) { byte tok = U8(); int k = U16(); Pos += k * (tok == 0x10 ? 3 : 2); }   // TVP_ORDER_UNIQUE, TVP_COLUMN_ORDERING
        Pos++;
        var rows = new List<object[]>();
        while (U8() == 0x01) rows.Add(cols.Select(c => c.dflt ? null : Value(c.ti)).ToArray());
        return new Tvp(rows);
    }

    public object Value(TypeInfo ti)
    {
        byte t = ti.T; int maxLen = ti.MaxLen; byte scale = ti.Scale;
        switch (t)
        {
            case 0x1F: return null;
            case 0x30: return (int)U8();
            case 0x32: return U8() != 0;
            case 0x34: return (int)BitConverter.ToInt16(Bytes(2));
            case 0x38: return I32();
            case 0x7F: return BitConverter.ToInt64(Bytes(8));
            case 0x3B: return (double)BitConverter.ToSingle(Bytes(4));
            case 0x3E: return BitConverter.ToDouble(Bytes(8));
            case 0x3D: return DateTime8(Bytes(8));
            case 0x3A: { var b = Bytes(4); return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2)); }
            case 0x3C: return Money(Bytes(8));
            case 0x7A: return (decimal)I32() / 10000m;
            case 0x23: case 0x63: { int n = I32(); return n < 0 ? null : Text(t, Bytes(n)); }
            case 0x22: { int n = I32(); return n < 0 ? null : Bytes(n); }
        }
        if (t is 0xA7 or 0xAF or 0xE7 or 0xEF or 0xA5 or 0xAD or 0xF1)
        {
            byte[] b;
            if (maxLen == 0xFFFF)
            {
                ulong total = BitConverter.ToUInt64(Bytes(8));
                if (total == ulong.MaxValue) return null;
                var ms = new MemoryStream();
                for (int n = I32(); n > 0; n = I32()) ms.Write(Bytes(n));
                b = ms.ToArray();
            }
            else { int n = U16(); if (n == 0xFFFF) return null; b = Bytes(n); }
            return t is 0xA5 or 0xAD ? b : Text(t, b);
        }
        int len = U8();
        if (len == 0) return null;
        var v = Bytes(len);
        switch (t)
        {
            case 0x26: return len == 1 ? v[0] : len == 2 ? BitConverter.ToInt16(v) : len == 4 ? BitConverter.ToInt32(v) : (object)BitConverter.ToInt64(v);
            case 0x68: return v[0] != 0;
            case 0x6D: return len == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v);
            case 0x6E: return len == 4 ? (decimal)BitConverter.ToInt32(v) / 10000m : Money(v);
            case 0x6F: return len == 4 ? new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2)) : DateTime8(v);
            case 0x24: return new Guid(v);
            case 0x6A: case 0x6C:
                {
                    var mag = new BigInteger(v.AsSpan(1), isUnsigned: true);
                    var dec = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                    return v[0] == 0 ? -dec : dec;
                }
            case 0x28: return new DateTime(1, 1, 1).AddDays(v[0] | v[1] << 8 | v[2] << 16);
            case 0x29: return TimeSpan.FromTicks(Time(v, len, scale));
            case 0x2A: case 0x2B:
                {
                    int tl = len - 3 - (t == 0x2B ? 2 : 0);
                    var dt = new DateTime(1, 1, 1).AddDays(v[tl] | v[tl + 1] << 8 | v[tl + 2] << 16).AddTicks(Time(v, tl, scale));
                    return t == 0x2B ? dt.AddMinutes(BitConverter.ToInt16(v, tl + 3)) : dt;
                }
        }
        return null;
    }

    static long Time(byte[] v, int len, byte scale)
    {
        long x = 0; for (int i = len - 1; i >= 0; i--) x = (x << 8) | v[i];
        for (int i = scale; i < 7; i++) x *= 10;
        return x;
    }

    static object Text(byte t, byte[] b) => t is 0xE7 or 0xEF or 0x63 or 0xF1 ? Encoding.Unicode.GetString(b) : Latin1.GetString(b);
    static decimal Money(byte[] b) => ((long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
    static DateTime DateTime8(byte[] b) => new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b, 0)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * (10000000.0 / 300)));
}
