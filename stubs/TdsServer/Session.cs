// Part of a stand-in for SQL Server, used because SQL Server can't be had here: one client
// connection. It answers PRELOGIN and LOGIN7, then runs each SQL batch and RPC on its own
// PostgreSQL connection (Npgsql) and sends the results back as TDS tokens.
using System.Data;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace TdsServer;

sealed class Session(TcpClient client, ushort spid, Options opt)
{
    const string ServerName = "TDS2PG";
    readonly TdsStream tds = new(client.GetStream(), spid);
    NpgsqlConnection pg;

    static readonly object setupLock = new();
    static readonly HashSet<string> setupDone = new();

    sealed class Result
    {
        public string[] Names;
        public OutType[] Types;
        public List<object[]> Rows;   // null when the statement returned no result set
        public long Affected = -1;
        public string Verb;
    }

    public void Run()
    {
        try
        {
            while (tds.ReadMessage(out byte type, out _, out byte[] data))
            {
                switch (type)
                {
                    case 0x12: tds.WriteMessage(4, PreLoginReply()); break;
                    case 0x10: if (!Login(data)) return; break;
                    case 0x01: Batch(data); break;
                    case 0x03: Rpc(data); break;
                    case 0x06:
                        var w = new TokenWriter();
                        w.Done(0xFD, TdsConst.DoneAttn, 0, 0);
                        tds.WriteMessage(4, w.ToArray());
                        break;
                    default:
                        var e = new TokenWriter();
                        e.Error(50000, 1, 16, $"TDS message type {type} is not supported by the stand-in", ServerName, "", 1);
                        e.Done(0xFD, TdsConst.DoneError, 0, 0);
                        tds.WriteMessage(4, e.ToArray());
                        break;
                }
            }
        }
        catch (Exception ex) when (ex is IOException or SocketException or ObjectDisposedException) { }
        catch (Exception ex) { Console.Error.WriteLine($"tds: connection {spid} dropped: {OneLine(ex.Message)}"); }
        finally
        {
            pg?.Dispose();
            client.Close();
        }
    }

    static byte[] PreLoginReply()
    {
        // VERSION 15.0.2000, ENCRYPTION = NOT_SUP, INSTOPT = 0, MARS = off.
        var w = new TokenWriter();
        int off = 4 * 5 + 1;
        foreach (var (token, len) in new (byte, int)[] { (0, 6), (1, 1), (2, 1), (4, 1) })
        {
            w.Byte(token); w.Byte((byte)(off >> 8)); w.Byte((byte)off); w.Byte(0); w.Byte((byte)len);
            off += len;
        }
        w.Byte(0xFF);
        w.Bytes(new byte[] { 15, 0, 0x07, 0xD0, 0, 0 });
        w.Byte(0x02); w.Byte(0); w.Byte(0);
        return w.ToArray();
    }

    bool Login(byte[] data)
    {
        var r = new TdsReader(data);
        int packetSize = BitConverter.ToInt32(data, 8);
        bool featureExt = (data[27] & 0x10) != 0;
        string Field(int index) => r.UStringAt(r.UShortAt(36 + index * 4), r.UShortAt(38 + index * 4));
        string user = Field(1), database = Field(8);
        byte[] pw = new byte[r.UShortAt(46) * 2];
        Array.Copy(data, r.UShortAt(44), pw, 0, pw.Length);
        for (int i = 0; i < pw.Length; i++) { int b = pw[i] ^ 0xA5; pw[i] = (byte)((b << 4 | b >> 4) & 0xFF); }
        string password = Encoding.Unicode.GetString(pw);

        var w = new TokenWriter();
        try
        {
            var csb = new NpgsqlConnectionStringBuilder
            {
                Host = opt.PgHost, Port = opt.PgPort, Username = user, Password = password,
                Database = database.Length > 0 ? database : user, ApplicationName = "tds-stand-in",
                MaxPoolSize = 1000,
            };
            pg = new NpgsqlConnection(csb.ConnectionString);
            pg.Open();
            database = pg.Database;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"tds: login failed for '{user}': {OneLine(ex.Message)}");
            w.Error(18456, 1, 14, $"Login failed for user '{user}'. {Message(ex)}", ServerName, "", 1);
            w.Done(0xFD, TdsConst.DoneError, 0, 0);
            tds.WriteMessage(4, w.ToArray());
            return false;
        }
        EnsureIsnull();
        if (packetSize < 512 || packetSize > 32767) packetSize = 4096;
        w.EnvChange(1, database, "master");
        w.Byte(0xE3); w.UShort(1 + 1 + 5 + 1); w.Byte(7); w.Byte(5); w.Bytes(TdsConst.Collation); w.Byte(0);
        w.EnvChange(2, "us_english", "");
        w.EnvChange(4, packetSize.ToString(), tds.PacketSize.ToString());
        string prog = "Microsoft SQL Server";
        w.Byte(0xAD); w.UShort(1 + 4 + 1 + prog.Length * 2 + 4);
        w.Byte(1); w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.BVarChar(prog); w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        if (featureExt) { w.Byte(0xAE); w.Byte(0xFF); }
        w.Done(0xFD, 0, 0, 0);
        tds.WriteMessage(4, w.ToArray());
        tds.PacketSize = packetSize;
        return true;
    }

    /// <summary>Creates the isnull overloads once per database (see TSql.IsnullFunctions).</summary>
    void EnsureIsnull()
    {
        string key = pg.Host + ":" + pg.Port + "/" + pg.Database;
        lock (setupLock)
        {
            if (!setupDone.Add(key)) return;
            try
            {
                using var check = new NpgsqlCommand("SELECT count(*) FROM pg_proc WHERE proname = 'isnull' AND pronamespace = 'public'::regnamespace", pg);
                if (Convert.ToInt32(check.ExecuteScalar()) >= TSql.IsnullFunctions.Length) return;
                foreach (var f in TSql.IsnullFunctions)
                {
                    using var cmd = new NpgsqlCommand("CREATE OR REPLACE FUNCTION " + f + " LANGUAGE sql IMMUTABLE", pg);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine($"tds: could not create isnull() in {pg.Database}: {OneLine(Message(ex))}");
            }
        }
    }

    static int SkipAllHeaders(byte[] data)
    {
        if (data.Length < 4) return 0;
        int total = BitConverter.ToInt32(data, 0);
        return total >= 4 && total <= data.Length ? total : 0;
    }

    void Batch(byte[] data)
    {
        int start = SkipAllHeaders(data);
        string sql = Encoding.Unicode.GetString(data, start, data.Length - start);
        tds.WriteMessage(4, RunStatements(sql, new List<RpcParam>(), inProc: false).ToArray());
    }

    void Rpc(byte[] data)
    {
        var r = new TdsReader(data, SkipAllHeaders(data));
        var w = new TokenWriter();
        string proc = "";
        try
        {
            int nameLen = r.UShort();
            int procId = 0;
            if (nameLen == 0xFFFF) procId = r.UShort(); else proc = r.UString(nameLen);
            r.UShort(); // option flags
            var ps = new List<RpcParam>();
            while (!r.AtEnd && r.Byte() is var b && b != 0xFF && b != 0xFE) { r.Pos--; ps.Add(RpcParam.Read(r)); }
            string bare = proc.Replace("[", "").Replace("]", "");
            if (procId == 10 || bare.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                string stmt = ps.Count > 0 ? ps[0].Value as string ?? "" : "";
                w = RunStatements(stmt, ps.Skip(2).ToList(), inProc: true);
            }
            else if (procId != 0)
                throw new NotSupportedException($"RPC procedure id {procId} is not supported by the stand-in");
            else
                w = RunProcedure(bare, ps);
        }
        catch (Exception ex)
        {
            LogError(ex, proc);
            w = new TokenWriter();
            w.Error(50000, 1, 16, Message(ex), ServerName, proc, 1);
            w.Done(0xFE, TdsConst.DoneError, 0, 0);
        }
        tds.WriteMessage(4, w.ToArray());
    }

    TokenWriter RunStatements(string sql, List<RpcParam> ps, bool inProc)
    {
        var w = new TokenWriter();
        var stmts = TSql.Split(TSql.Rewrite(sql));
        byte doneToken = inProc ? (byte)0xFF : (byte)0xFD;
        for (int i = 0; i < stmts.Count; i++)
        {
            try
            {
                var res = Execute(stmts[i], ps, positional: false);
                bool more = inProc || i < stmts.Count - 1;
                WriteResult(w, res, doneToken, more);
            }
            catch (Exception ex)
            {
                LogError(ex, stmts[i]);
                w.Error(50000, 1, 16, Message(ex), ServerName, "", 1);
                w.Done(inProc ? (byte)0xFE : (byte)0xFD, TdsConst.DoneError, 0, 0);
                return w;
            }
        }
        if (inProc) { w.Byte(0x79); w.Int(0); w.Done(0xFE, 0, 0, 0); }
        else if (stmts.Count == 0) w.Done(0xFD, 0, 0, 0);
        return w;
    }

    TokenWriter RunProcedure(string name, List<RpcParam> ps)
    {
        var inputs = ps.Where(p => !p.IsOutput && (p.Status & 0x02) == 0).ToList();
        var outputs = ps.Where(p => p.IsOutput).ToList();
        var args = inputs.Select((p, i) => $"\"{ArgName(p).Replace("\"", "\"\"")}\" => ${i + 1}");
        string sql = $"SELECT * FROM {name}({string.Join(", ", args)})";
        var w = new TokenWriter();
        var res = Execute(sql, inputs, positional: true); // an error goes to Rpc's handler
        if (outputs.Count == 0)
        {
            if (res.Rows != null) WriteResult(w, res, 0xFF, true);
            w.Byte(0x79); w.Int(0);
        }
        else
        {
            w.Byte(0x79); w.Int(0);
            var row = res.Rows?.FirstOrDefault();
            foreach (var p in outputs)
            {
                int col = res.Names == null ? -1 : Array.FindIndex(res.Names, n => n.Equals(ArgName(p), StringComparison.OrdinalIgnoreCase));
                object v = row != null && col >= 0 ? row[col] : DBNull.Value;
                var t = col >= 0 ? res.Types[col] : OutType.For(typeof(string), Array.Empty<object>());
                if (col >= 0 && t.Tds == TdsConst.DecimalN) t = OutType.For(typeof(decimal), new[] { v });
                w.Byte(0xAC); w.UShort(ps.IndexOf(p)); w.BVarChar(p.Name); w.Byte(0x01);
                w.Int(0); w.UShort(0x0001);
                t.WriteTypeInfo(w); t.WriteValue(w, v);
            }
        }
        w.Done(0xFE, 0, 0, 0);
        return w;
    }

    static string ArgName(RpcParam p) => p.Name.TrimStart('@').ToLowerInvariant();

    static void WriteResult(TokenWriter w, Result res, byte doneToken, bool more)
    {
        ushort status = more ? TdsConst.DoneMore : (ushort)0;
        if (res.Rows == null)
        {
            bool counted = res.Affected >= 0 && res.Verb is "INSERT" or "UPDATE" or "DELETE" or "MERGE";
            ushort cmd = res.Verb switch { "INSERT" => 0xC3, "DELETE" => 0xC4, "UPDATE" => 0xC5, _ => 0 };
            w.Done(doneToken, (ushort)(status | (counted ? TdsConst.DoneCount : 0)), cmd, counted ? res.Affected : 0);
            return;
        }
        w.Byte(0x81); w.UShort(res.Names.Length);
        for (int c = 0; c < res.Names.Length; c++)
        {
            w.Int(0); w.UShort(0x0009); // nullable, updatability unknown
            res.Types[c].WriteTypeInfo(w);
            w.BVarChar(res.Names[c]);
        }
        foreach (var row in res.Rows)
        {
            w.Byte(0xD1);
            for (int c = 0; c < row.Length; c++) res.Types[c].WriteValue(w, row[c]);
        }
        w.Done(doneToken, (ushort)(status | TdsConst.DoneCount), 0xC1, res.Rows.Count);
    }

    Result Execute(string sql, List<RpcParam> ps, bool positional)
    {
        if (pg.State != ConnectionState.Open) { pg.Close(); pg.Open(); }
        try { return ExecuteOnce(sql, ps, positional, stringsUntyped: false); }
        catch (PostgresException ex) when ((ex.SqlState == "42804" || ex.SqlState == "42883") && ps.Any(p => p.Value is string))
        {
            // SQL Server converts a string parameter to the column's type; let PostgreSQL infer it instead.
            return ExecuteOnce(sql, ps, positional, stringsUntyped: true);
        }
    }

    Result ExecuteOnce(string sql, List<RpcParam> ps, bool positional, bool stringsUntyped)
    {
        using var cmd = new NpgsqlCommand(sql, pg);
        foreach (var p in ps) cmd.Parameters.Add(ToNpgsql(p, positional, stringsUntyped));
        using var rd = cmd.ExecuteReader();
        var res = new Result { Verb = TSql.Verb(sql) };
        if (rd.FieldCount > 0)
        {
            int n = rd.FieldCount;
            res.Names = new string[n];
            var clr = new Type[n];
            for (int c = 0; c < n; c++)
            {
                res.Names[c] = rd.GetName(c) == "?column?" ? "" : rd.GetName(c);
                clr[c] = rd.GetFieldType(c);
            }
            res.Rows = new List<object[]>();
            while (rd.Read())
            {
                var row = new object[n];
                for (int c = 0; c < n; c++)
                    row[c] = rd.IsDBNull(c) ? DBNull.Value : ReadValue(rd, c);
                res.Rows.Add(row);
            }
            res.Types = new OutType[n];
            for (int c = 0; c < n; c++)
            {
                var values = res.Rows.Select(row => row[c]);
                bool asText = res.Rows.Any(row => row[c] is string) && clr[c] != typeof(string);
                res.Types[c] = OutType.For(asText ? typeof(string) : clr[c], values);
            }
        }
        bool isVoid = rd.FieldCount == 1 && rd.GetDataTypeName(0) == "void"; // a function returning void
        rd.Close();
        if (isVoid) res.Rows = null;
        if (res.Rows == null) res.Affected = rd.RecordsAffected;
        return res;
    }

    static object ReadValue(NpgsqlDataReader rd, int c)
    {
        try { return rd.GetValue(c); }
        catch (Exception ex) when (ex is InvalidCastException or NotSupportedException) { return rd.GetFieldValue<string>(c); }
    }

    static NpgsqlParameter ToNpgsql(RpcParam p, bool positional, bool stringsUntyped)
    {
        var np = positional ? new NpgsqlParameter() : new NpgsqlParameter { ParameterName = p.Name };
        object v = p.Value;
        if (v == null) { np.Value = DBNull.Value; return np; }
        np.Value = v;
        switch (v)
        {
            case short: np.NpgsqlDbType = NpgsqlDbType.Smallint; break;
            case int: np.NpgsqlDbType = NpgsqlDbType.Integer; break;
            case long: np.NpgsqlDbType = NpgsqlDbType.Bigint; break;
            case bool: np.NpgsqlDbType = NpgsqlDbType.Boolean; break;
            case decimal: np.NpgsqlDbType = NpgsqlDbType.Numeric; break;
            case float: np.NpgsqlDbType = NpgsqlDbType.Real; break;
            case double: np.NpgsqlDbType = NpgsqlDbType.Double; break;
            case DateTime d: np.NpgsqlDbType = d.Kind == DateTimeKind.Utc ? NpgsqlDbType.TimestampTz : NpgsqlDbType.Timestamp; break;
            case TimeSpan: np.NpgsqlDbType = NpgsqlDbType.Time; break;
            case Guid: np.NpgsqlDbType = NpgsqlDbType.Uuid; break;
            case byte[]: np.NpgsqlDbType = NpgsqlDbType.Bytea; break;
            case string: np.NpgsqlDbType = stringsUntyped ? NpgsqlDbType.Unknown : NpgsqlDbType.Text; break;
        }
        return np;
    }

    static string Message(Exception ex) => ex is PostgresException pe ? pe.MessageText : ex.Message;
    static string OneLine(string s) => s.Replace('\r', ' ').Replace('\n', ' ');
    void LogError(Exception ex, string sql) =>
        Console.Error.WriteLine($"tds: [{spid}] error: {OneLine(Message(ex))} | in: {OneLine(sql)}");
}
