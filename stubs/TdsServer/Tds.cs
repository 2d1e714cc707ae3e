// Part of a stand-in for SQL Server, used because SQL Server can't be had here: it speaks TDS
// to the shop's SqlClient and hands every statement to PostgreSQL. This file holds the TDS
// packet framing and the reading and writing of TDS tokens and values.
using System.Numerics;
using System.Text;

namespace TdsServer;

static class TdsConst
{
    // SQL_Latin1_General_CP1_CI_AS: LCID 0x0409, case/kana/width insensitive, sort id 52 (code page 1252).
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public const byte IntN = 0x26, BitN = 0x68, DecimalN = 0x6A, NumericN = 0x6C, DateTimN = 0x6F, NVarChar = 0xE7;
    public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10;
    public static readonly DateTime Epoch1900 = new(1900, 1, 1);
}

/// <summary>Reads and writes whole TDS messages (one or more packets ending with EOM).</summary>
sealed class TdsStream(Stream stream, ushort spid)
{
    public int PacketSize = 4096;
    byte packetId;

    bool ReadExact(byte[] buf, int count)
    {
        int done = 0;
        while (done < count)
        {
            int n = stream.Read(buf, done, count - done);
            if (n <= 0) return false;
            done += n;
        }
        return true;
    }

    /// <summary>Reads one message; type and status are the first packet's. False at end of stream.</summary>
    public bool ReadMessage(out byte type, out byte status, out byte[] data)
    {
        type = status = 0; data = null;
        var ms = new MemoryStream();
        var hdr = new byte[8];
        bool first = true;
        while (true)
        {
            if (!ReadExact(hdr, 8)) return false;
            int len = (hdr[2] << 8) | hdr[3];
            if (len < 8) return false;
            if (first) { type = hdr[0]; status = hdr[1]; first = false; }
            var body = new byte[len - 8];
            if (!ReadExact(body, body.Length)) return false;
            ms.Write(body);
            if ((hdr[1] & 0x01) != 0) break;
        }
        data = ms.ToArray();
        return true;
    }

    /// <summary>Sends a message, split into packets no larger than the negotiated packet size.</summary>
    public void WriteMessage(byte type, byte[] data)
    {
        int max = PacketSize - 8, pos = 0;
        var outBuf = new MemoryStream();
        do
        {
            int n = Math.Min(max, data.Length - pos);
            bool last = pos + n >= data.Length;
            int len = n + 8;
            outBuf.Write(new byte[] { type, (byte)(last ? 1 : 0), (byte)(len >> 8), (byte)len,
                (byte)(spid >> 8), (byte)spid, ++packetId, 0 });
            outBuf.Write(data, pos, n);
            pos += n;
        } while (pos < data.Length);
        stream.Write(outBuf.GetBuffer(), 0, (int)outBuf.Length);
        stream.Flush();
    }
}

/// <summary>Little-endian reader over a received message.</summary>
sealed class TdsReader(byte[] data, int pos = 0)
{
    public int Pos = pos;
    public bool AtEnd => Pos >= data.Length;
    public byte Byte() => data[Pos++];
    public ushort UShort() { var v = BitConverter.ToUInt16(data, Pos); Pos += 2; return v; }
    public int Int() { var v = BitConverter.ToInt32(data, Pos); Pos += 4; return v; }
    public long Long() { var v = BitConverter.ToInt64(data, Pos); Pos += 8; return v; }
    public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(data, Pos, b, 0, n); Pos += n; return b; }
    public string UString(int chars) { var s = Encoding.Unicode.GetString(data, Pos, chars * 2); Pos += chars * 2; return s; }
    public string UStringAt(int offset, int chars) => Encoding.Unicode.GetString(data, offset, chars * 2);
    public ushort UShortAt(int offset) => BitConverter.ToUInt16(data, offset);
}

/// <summary>Builds the token stream of one response.</summary>
sealed class TokenWriter
{
    readonly MemoryStream ms = new();
    public byte[] ToArray() => ms.ToArray();
    public void Byte(byte b) => ms.WriteByte(b);
    public void Bytes(byte[] b) => ms.Write(b);
    public void UShort(int v) => ms.Write(BitConverter.GetBytes((ushort)v));
    public void Int(int v) => ms.Write(BitConverter.GetBytes(v));
    public void UInt(uint v) => ms.Write(BitConverter.GetBytes(v));
    public void Long(long v) => ms.Write(BitConverter.GetBytes(v));
    public void BVarChar(string s) { Byte((byte)s.Length); ms.Write(Encoding.Unicode.GetBytes(s)); }
    public void UsVarChar(string s) { UShort(s.Length); ms.Write(Encoding.Unicode.GetBytes(s)); }

    public void Done(byte token, ushort status, ushort curCmd, long count)
    {
        Byte(token); UShort(status); UShort(curCmd); Long(count);
    }

    public void EnvChange(byte type, string newValue, string oldValue)
    {
        Byte(0xE3); UShort(1 + 1 + newValue.Length * 2 + 1 + oldValue.Length * 2);
        Byte(type); BVarChar(newValue); BVarChar(oldValue);
    }

    public void Error(int number, byte state, byte cls, string msg, string server, string proc, int line)
    {
        if (msg.Length > 2000) msg = msg[..2000];
        Byte(0xAA);
        UShort(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + proc.Length * 2 + 4);
        Int(number); Byte(state); Byte(cls); UsVarChar(msg); BVarChar(server); BVarChar(proc); Int(line);
    }
}

/// <summary>The TDS type chosen for one outgoing column or return value.</summary>
sealed class OutType
{
    public byte Tds;       // IntN, BitN, DecimalN, NVarChar, DateTimN
    public byte Len;       // IntN/DateTimN length; DecimalN 17
    public byte Scale;     // DecimalN scale (precision always 38)
    public bool Max;       // NVarChar(max) as PLP

    /// <summary>Picks the type for a column from its CLR type and the values it holds.</summary>
    public static OutType For(Type t, IEnumerable<object> values)
    {
        if (t == typeof(int)) return new() { Tds = TdsConst.IntN, Len = 4 };
        if (t == typeof(bool)) return new() { Tds = TdsConst.BitN, Len = 1 };
        // A date or timestamp always goes out as an 8-byte datetime, rounded to 1/300 s, where SQL
        // Server would send a date or datetime2 column as its own type.
        if (t == typeof(DateTime)) return new() { Tds = TdsConst.DateTimN, Len = 8 };
        if (t == typeof(decimal))
        {
            // Scale is the largest found among the values, so 79.5 and 129.00 give 2, and
            // precision is always 38; SQL Server reports the column's declared precision and
            // scale.
            int scale = 0;
            foreach (var v in values)
                if (v is decimal d) scale = Math.Max(scale, (decimal.GetBits(d)[3] >> 16) & 0xFF);
            return new() { Tds = TdsConst.DecimalN, Len = 17, Scale = (byte)scale };
        }
        // Every type not tested above, such as bigint, float or Guid, is announced as nvarchar,
        // where SQL Server sends the column's own type.
        bool max = values.Any(v => v is string s && s.Length > 4000);
        return new() { Tds = TdsConst.NVarChar, Max = max };
    }

    public void WriteTypeInfo(TokenWriter w)
    {
        w.Byte(Tds);
        switch (Tds)
        {
            case TdsConst.DecimalN: w.Byte(Len); w.Byte(38); w.Byte(Scale); break;
            // Length is always 8000 bytes or max, not the column's declared length as SQL Server
            // reports it.
            case TdsConst.NVarChar: w.UShort(Max ? 0xFFFF : 8000); w.Bytes(TdsConst.Collation); break;
            default: w.Byte(Len); break;
        }
    }

    public void WriteValue(TokenWriter w, object v)
    {
        bool isNull = v == null || v is DBNull;
        if (Tds == TdsConst.NVarChar)
        {
            if (isNull) { if (Max) w.Long(-1); else w.UShort(0xFFFF); return; }
            var b = Encoding.Unicode.GetBytes((string)v);
            if (Max) { w.Long(b.Length); if (b.Length > 0) { w.Int(b.Length); w.Bytes(b); } w.Int(0); }
            else { w.UShort(b.Length); w.Bytes(b); }
            return;
        }
        if (isNull) { w.Byte(0); return; }
        switch (Tds)
        {
            case TdsConst.IntN: w.Byte(4); w.Int((int)v); break;
            case TdsConst.BitN: w.Byte(1); w.Byte((bool)v ? (byte)1 : (byte)0); break;
            case TdsConst.DateTimN:
                var dt = (DateTime)v;
                int days = (dt.Date - TdsConst.Epoch1900).Days;
                long ticks300 = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                if (ticks300 >= 300L * 86400) { days++; ticks300 = 0; }
                w.Byte(8); w.Int(days); w.UInt((uint)ticks300);
                break;
            case TdsConst.DecimalN:
                decimal dec = Math.Round((decimal)v, Scale, MidpointRounding.AwayFromZero);
                int[] bits = decimal.GetBits(dec);
                var mant = ((BigInteger)(uint)bits[2] << 64) | ((BigInteger)(uint)bits[1] << 32) | (uint)bits[0];
                mant *= BigInteger.Pow(10, Scale - ((bits[3] >> 16) & 0xFF));
                var mb = mant.ToByteArray(isUnsigned: true, isBigEndian: false);
                if (mb.Length > 16) throw new OverflowException("numeric value too large for decimal(38," + Scale + ")");
                w.Byte(17); w.Byte(bits[3] < 0 ? (byte)0 : (byte)1);
                w.Bytes(mb); w.Bytes(new byte[16 - mb.Length]);
                break;
        }
    }
}

/// <summary>One incoming RPC parameter, decoded from its TYPE_INFO and value.</summary>
sealed class RpcParam
{
    public string Name;
    public byte Status;     // 0x01 by-ref (output), 0x02 default value
    public object Value;    // null for SQL NULL
    public bool IsOutput => (Status & 0x01) != 0;

    public static RpcParam Read(TdsReader r)
    {
        var p = new RpcParam { Name = r.UString(r.Byte()) };
        p.Status = r.Byte();
        byte type = r.Byte();
        byte scale = 0;
        switch (type)
        {
            case TdsConst.IntN: case TdsConst.BitN:
                r.Byte(); break;
            case TdsConst.DecimalN: case TdsConst.NumericN:
                r.Byte(); r.Byte(); scale = r.Byte(); break;
            case TdsConst.NVarChar:
                {
                    int max = r.UShort();
                    r.Bytes(5); // collation
                    byte[] raw;
                    if (max == 0xFFFF)
                    {
                        long total = r.Long();
                        if (total == -1) return p;
                        var ms = new MemoryStream();
                        for (int chunk = r.Int(); chunk != 0; chunk = r.Int()) ms.Write(r.Bytes(chunk));
                        raw = ms.ToArray();
                    }
                    else
                    {
                        int len = r.UShort();
                        if (len == 0xFFFF) return p;
                        raw = r.Bytes(len);
                    }
                    p.Value = Encoding.Unicode.GetString(raw);
                    return p;
                }
            default:
                // Only int, bit, decimal, numeric and nvarchar parameters are read; SQL Server
                // accepts every type.
                throw new NotSupportedException($"parameter type 0x{type:X2} of {p.Name} is not supported");
        }
        int vlen = r.Byte();
        if (vlen != 0) p.Value = Decode(type, r.Bytes(vlen), scale);
        return p;
    }

    static object Decode(byte type, byte[] b, byte scale)
    {
        switch (type)
        {
            case TdsConst.IntN: return b.Length == 4 ? (object)BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
            case TdsConst.BitN: return b[0] != 0;
            default:
                {
                    var mag = new byte[16];
                    Array.Copy(b, 1, mag, 0, b.Length - 1);
                    // A value wider than 96 bits or with a scale above 28 is refused here, though
                    // SQL Server's decimal reaches precision 38.
                    if (BitConverter.ToUInt32(mag, 12) != 0 || scale > 28) throw new OverflowException("decimal parameter out of range");
                    return new decimal(BitConverter.ToInt32(mag, 0), BitConverter.ToInt32(mag, 4), BitConverter.ToInt32(mag, 8), b[0] == 0, scale);
                }
        }
    }
}
