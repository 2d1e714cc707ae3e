// Part of a stand-in for SQL Server, used because SQL Server can't be had here: one client
// connection. It answers PRELOGIN and LOGIN7, then runs each SQL batch and RPC on its own
// PostgreSQL connection (Npgsql) and sends the results back as TDS tokens.
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace TdsServer;

sealed class Session(TcpClient client, ushort spid)
{
    const string ServerName = "TDS2PG";
    readonly TdsStream tds = new(client.GetStream(), spid);
    NpgsqlConnection pg;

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
                    // Any other message type ends the connection through the handler below. That
                    // includes the attention message a client sends to cancel a request, which SQL
                    // Server answers instead.
                    default: throw new NotSupportedException($"TDS message type {type} is not supported by the stand-in");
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

    /// <summary>
    /// Encryption is always reported as not supported, whatever the client asks, whereas SQL Server
    /// can negotiate TLS at this step.
    /// </summary>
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
                Host = Program.PgHost, Port = Program.PgPort, Username = user, Password = password, Database = database,
            };
            pg = new NpgsqlConnection(csb.ConnectionString);
            pg.Open();
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine($"tds: login failed for '{user}': {OneLine(ex.Message)}");
            // Any failure to open the PostgreSQL connection is reported as SQL Server's login
            // error 18456, since the password check is left to PostgreSQL.
            w.Error(18456, 1, 14, $"Login failed for user '{user}'. {Message(ex)}", ServerName, "", 1);
            w.Done(0xFD, TdsConst.DoneError, 0, 0);
            tds.WriteMessage(4, w.ToArray());
            return false;
        }
        w.EnvChange(1, database, "master");
        w.Byte(0xE3); w.UShort(1 + 1 + 5 + 1); w.Byte(7); w.Byte(5); w.Bytes(TdsConst.Collation); w.Byte(0);
        // The language is always us_english, whatever the login asks for.
        w.EnvChange(2, "us_english", "");
        w.EnvChange(4, packetSize.ToString(), tds.PacketSize.ToString());
        string prog = "Microsoft SQL Server";
        w.Byte(0xAD); w.UShort(1 + 4 + 1 + prog.Length * 2 + 4);
        w.Byte(1); w.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 }); w.BVarChar(prog); w.Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
        w.Byte(0xAE); w.Byte(0xFF); // FEATUREEXTACK, empty: the shop's SqlClient asks for feature extensions
        w.Done(0xFD, 0, 0, 0);
        tds.WriteMessage(4, w.ToArray());
        tds.PacketSize = packetSize;
        return true;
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
        // Execute reads only the first result set, so a batch of several queries gets one result
        // set back, where SQL Server sends one per statement.
        tds.WriteMessage(4, RunStatement(sql, new List<RpcParam>(), inProc: false).ToArray());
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
            if (procId == 10) // sp_executesql: the statement, its parameters' declarations, then their values
                w = RunStatement((string)ps[0].Value, ps.Skip(2).ToList(), inProc: true);
            else
                w = RunProcedure(proc.Replace("[", "").Replace("]", ""), ps);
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

    TokenWriter RunStatement(string sql, List<RpcParam> ps, bool inProc)
    {
        var w = new TokenWriter();
        sql = TSql.Rewrite(sql);
        try
        {
            WriteResult(w, Execute(sql, ps, positional: false), inProc ? (byte)0xFF : (byte)0xFD, inProc);
        }
        catch (Exception ex)
        {
            LogError(ex, sql);
            // Every database error becomes number 50000 of class 16, where SQL Server sends the
            // error's own number and severity.
            w.Error(50000, 1, 16, Message(ex), ServerName, "", 1);
            w.Done(inProc ? (byte)0xFE : (byte)0xFD, TdsConst.DoneError, 0, 0);
            return w;
        }
        if (inProc) { w.Byte(0x79); w.Int(0); w.Done(0xFE, 0, 0, 0); }
        return w;
    }

    TokenWriter RunProcedure(string name, List<RpcParam> ps)
    {
        var inputs = ps.Where(p => !p.IsOutput).ToList();
        var outputs = ps.Where(p => p.IsOutput).ToList();
        var args = inputs.Select((p, i) => $"{ArgName(p)} => ${i + 1}");
        string sql = $"SELECT * FROM {name}({string.Join(", ", args)})";
        var w = new TokenWriter();
        var res = Execute(sql, inputs, positional: true); // an error goes to Rpc's handler
        // A procedure without output parameters returns its rows; one with them, their values.
        if (outputs.Count == 0) WriteResult(w, res, 0xFF, true);
        // The return status is always 0, where SQL Server sends the value of the procedure's
        // RETURN.
        w.Byte(0x79); w.Int(0);
        foreach (var p in outputs)
        {
            int col = Array.FindIndex(res.Names, n => n.Equals(ArgName(p), StringComparison.OrdinalIgnoreCase));
            w.Byte(0xAC); w.UShort(ps.IndexOf(p)); w.BVarChar(p.Name); w.Byte(0x01);
            w.Int(0); w.UShort(0x0001);
            res.Types[col].WriteTypeInfo(w); res.Types[col].WriteValue(w, res.Rows[0][col]);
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
            bool counted = res.Affected >= 0 && res.Verb is "INSERT" or "UPDATE" or "DELETE";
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
        using var cmd = new NpgsqlCommand(sql, pg);
        foreach (var p in ps)
            cmd.Parameters.Add(positional ? new NpgsqlParameter { Value = p.Value ?? DBNull.Value } : new NpgsqlParameter(p.Name, p.Value ?? DBNull.Value));
        using var rd = cmd.ExecuteReader();
        var res = new Result { Verb = TSql.Verb(sql) };
        if (rd.FieldCount > 0)
        {
            int n = rd.FieldCount;
            res.Names = new string[n];
            res.Types = new OutType[n];
            res.Rows = new List<object[]>();
            while (rd.Read())
            {
                var row = new object[n];
                rd.GetValues(row);
                res.Rows.Add(row);
            }
            for (int c = 0; c < n; c++)
            {
                res.Names[c] = rd.GetName(c);
                res.Types[c] = OutType.For(rd.GetFieldType(c), res.Rows.Select(row => row[c]));
            }
        }
        rd.Close();
        if (res.Rows == null) res.Affected = rd.RecordsAffected;
        return res;
    }

    static string Message(Exception ex) => ex is PostgresException pe ? pe.MessageText : ex.Message;
    static string OneLine(string s) => s.Replace('\r', ' ').Replace('\n', ' ');
    void LogError(Exception ex, string sql) =>
        Console.Error.WriteLine($"tds: [{spid}] error: {OneLine(Message(ex))} | in: {OneLine(sql)}");
}
