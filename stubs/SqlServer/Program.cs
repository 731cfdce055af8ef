// Stand-in for SQL Server, for running and testing Registration_System_class where no SQL Server can be had.
// It listens on 127.0.0.1, speaks the part of TDS (MS-TDS) that System.Data.SqlClient uses, and hands the
// SQL to SQLite (see SqlEngine.cs).
// Usage: dotnet SqlServer.dll <port> <database file> [script.sql ...]   (scripts run at start, split on GO lines)
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: SqlServer <port> <database file> [script.sql ...]");
            return 2;
        }
        string database = args[1];
        using (var engine = new SqlEngine(database))
        {
            foreach (string script in args.Skip(2))
            {
                try { engine.RunScript(File.ReadAllText(script)); }
                catch (Exception e) { Console.Error.WriteLine($"{script}: {e.Message}"); return 1; }
            }
        }
        var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
        listener.Start();
        Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{args[0]}, database {database}");
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            new Thread(() => new TdsSession(client, database).Run()) { IsBackground = true }.Start();
        }
    }
}

/// <summary>One client connection: reads TDS messages and answers them, with its own SQLite connection.</summary>
sealed class TdsSession
{
    const byte Prelogin = 0x12, Login7 = 0x10, SqlBatch = 0x01, Rpc = 0x03, TransactionManager = 0x0E, Attention = 0x06;
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // LCID 0x0409, case-insensitive, sort 52
    static readonly Encoding Latin1 = Encoding.Latin1;

    readonly TcpClient client;
    readonly NetworkStream stream;
    readonly string database;
    SqlEngine engine;
    int packetSize = 4096;
    long transactionId;

    public TdsSession(TcpClient client, string database)
    {
        this.client = client;
        this.database = database;
        stream = client.GetStream();
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                byte type, status;
                byte[] message = ReadMessage(out type, out status);
                if (message == null) break;
                if ((status & 0x08) != 0 && engine != null) engine.Rollback(); // pooled connection reset
                var w = new TokenWriter();
                switch (type)
                {
                    case Prelogin: WritePrelogin(w); break;
                    case Login7: Login(message, w); break;
                    case SqlBatch: Batch(message, w); break;
                    case Rpc: Call(message, w); break;
                    case TransactionManager: Transaction(message, w); break;
                    case Attention: w.Done(TokenWriter.DoneAttention, 0, 0); break;
                    default: w.Error($"Unsupported TDS message type 0x{type:X2}"); w.Done(TokenWriter.DoneError, 0, 0); break;
                }
                Send(w.ToArray());
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine($"session ended: {e}"); }
        finally
        {
            engine?.Dispose();
            client.Close();
        }
    }

    byte[] ReadMessage(out byte type, out byte status)
    {
        type = status = 0;
        var message = new MemoryStream();
        var header = new byte[8];
        bool first = true;
        while (true)
        {
            if (!ReadExactly(header)) return null;
            if (first) { type = header[0]; status = header[1]; first = false; }
            int length = (header[2] << 8) | header[3];
            var body = new byte[length - 8];
            if (!ReadExactly(body)) return null;
            message.Write(body);
            if ((header[1] & 0x01) != 0) return message.ToArray();
        }
    }

    bool ReadExactly(byte[] buffer) => stream.ReadAtLeast(buffer, buffer.Length, throwOnEndOfStream: false) == buffer.Length;

    void Send(byte[] data)
    {
        int room = packetSize - 8, offset = 0;
        byte packetId = 1;
        do
        {
            int n = Math.Min(room, data.Length - offset);
            bool last = offset + n >= data.Length;
            var packet = new byte[n + 8];
            packet[0] = 0x04;
            packet[1] = (byte)(last ? 0x01 : 0x00);
            packet[2] = (byte)((n + 8) >> 8);
            packet[3] = (byte)(n + 8);
            packet[6] = packetId++;
            Array.Copy(data, offset, packet, 8, n);
            stream.Write(packet);
            offset += n;
        } while (offset < data.Length);
    }

    static void WritePrelogin(TokenWriter w)
    {
        // VERSION (6 bytes) and ENCRYPTION = 2 (not supported), then the terminator.
        w.Bytes(0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF);
        w.Bytes(0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00, 0x02);
    }

    /// <summary>
    /// Login accepts any user name and password without checking them, whereas SQL Server rejects
    /// bad credentials. It also always reports the database as Registration, whatever the login
    /// asked for.
    /// </summary>
    void Login(byte[] message, TokenWriter w)
    {
        int requested = BitConverter.ToInt32(message, 8);
        if (requested >= 512 && requested <= 32767) packetSize = requested;
        engine = new SqlEngine(database);
        w.EnvChange(1, UcsBytes("Registration"), UcsBytes("master"));
        w.EnvChange(7, VarBytes(Collation), VarBytes(Array.Empty<byte>()));
        w.EnvChange(4, UcsBytes(packetSize.ToString()), UcsBytes("4096"));
        var ack = new TokenWriter();
        ack.Bytes(0x01, 0x74, 0x00, 0x00, 0x04);
        ack.Bytes(UcsBytes("SQL Server stand-in"));
        ack.Bytes(0x0F, 0x00, 0x07, 0xD0);
        w.Token(0xAD, ack.ToArray());
        w.Done(0, 0, 0);
    }

    static int SkipAllHeaders(byte[] message) => BitConverter.ToInt32(message, 0);

    void Batch(byte[] message, TokenWriter w)
    {
        int start = SkipAllHeaders(message);
        string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
        engine.Execute(sql, new Dictionary<string, object>(), false, w);
    }

    void Call(byte[] message, TokenWriter w)
    {
        var r = new Reader(message, SkipAllHeaders(message));
        int nameLength = r.UShort();
        // Only procedure ID 10 (sp_executesql) is known. Any other system procedure ID becomes "?"
        // and fails as an unknown procedure, while SQL Server runs them.
        string procedure = nameLength == 0xFFFF ? (r.UShort() == 10 ? "sp_executesql" : "?") : r.Unicode(nameLength);
        r.UShort(); // option flags: metadata is always sent
        var parameters = new List<KeyValuePair<string, object>>();
        while (!r.End)
        {
            string name = r.Unicode(r.Byte());
            r.Byte(); // status flags
            parameters.Add(new KeyValuePair<string, object>(name, ReadValue(r)));
        }
        var values = new Dictionary<string, object>();
        string body;
        if (procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            body = (string)parameters[0].Value;
            foreach (var p in parameters.Skip(2)) values[p.Key] = p.Value;
        }
        else
        {
            foreach (var p in parameters) values[p.Key] = p.Value;
            body = engine.ProcedureBody(procedure);
            if (body == null)
            {
                w.Error($"Could not find stored procedure '{procedure}'.");
                w.Done(TokenWriter.DoneError, 0, 0);
                return;
            }
        }
        if (engine.Execute(body, values, true, w))
        {
            // The return status is always 0 and no output parameter values are sent back. SQL
            // Server, by contrast, returns the procedure's RETURN value and its output parameters.
            w.Token(0x79, BitConverter.GetBytes(0));
            w.Done(0, 0, 0, 0xFE);
        }
    }

    static object ReadValue(Reader r)
    {
        byte type = r.Byte();
        switch (type)
        {
            case 0x26: // INTN
                r.Byte();
                int n = r.Byte();
                return n == 0 ? DBNull.Value : (object)(n == 1 ? r.Byte() : n == 2 ? r.Short() : n == 4 ? r.Int() : r.Long());
            case 0xE7: // NVARCHAR
            case 0xAF: // BIGCHAR
            case 0xA7: // BIGVARCHAR
                int max = r.UShort();
                r.Skip(5); // collation
                byte[] data = max == 0xFFFF ? r.Plp() : r.UShortBytes();
                if (data == null) return DBNull.Value;
                if (type == 0xE7) return Encoding.Unicode.GetString(data);
                string text = Latin1.GetString(data);
                return type == 0xAF ? text.TrimEnd(' ') : text; // char(n) pads; comparisons ignore the padding
            default:
                // Parameters other than integers and character strings, such as datetime, float,
                // decimal, bit or binary, throw here; Run catches the exception and closes the
                // connection. SQL Server accepts every parameter type.
                throw new NotSupportedException($"parameter type 0x{type:X2}");
        }
    }

    void Transaction(byte[] message, TokenWriter w)
    {
        int request = BitConverter.ToUInt16(message, SkipAllHeaders(message));
        byte[] descriptor = BitConverter.GetBytes(transactionId);
        switch (request)
        {
            case 5:
                engine.Begin();
                descriptor = BitConverter.GetBytes(++transactionId);
                w.EnvChange(8, VarBytes(descriptor), VarBytes(Array.Empty<byte>()));
                break;
            case 7:
                engine.Commit();
                w.EnvChange(9, VarBytes(Array.Empty<byte>()), VarBytes(descriptor));
                break;
            case 8:
                engine.Rollback();
                w.EnvChange(10, VarBytes(Array.Empty<byte>()), VarBytes(descriptor));
                break;
            // Only begin, commit and rollback are handled. Save points and other
            // transaction-manager requests get an error, whereas SQL Server supports them.
            default:
                w.Error($"Unsupported transaction request {request}");
                w.Done(TokenWriter.DoneError, 0, 0);
                return;
        }
        w.Done(0, 0, 0);
    }

    static byte[] UcsBytes(string text)
    {
        byte[] chars = Encoding.Unicode.GetBytes(text);
        var result = new byte[chars.Length + 1];
        result[0] = (byte)text.Length;
        chars.CopyTo(result, 1);
        return result;
    }

    static byte[] VarBytes(byte[] data)
    {
        var result = new byte[data.Length + 1];
        result[0] = (byte)data.Length;
        data.CopyTo(result, 1);
        return result;
    }
}

/// <summary>Reads little-endian TDS fields from a message.</summary>
sealed class Reader
{
    readonly byte[] data;
    int at;
    public Reader(byte[] data, int at) { this.data = data; this.at = at; }
    public bool End => at >= data.Length;
    public byte Byte() => data[at++];
    public short Short() { short v = BitConverter.ToInt16(data, at); at += 2; return v; }
    public int UShort() { int v = BitConverter.ToUInt16(data, at); at += 2; return v; }
    public int Int() { int v = BitConverter.ToInt32(data, at); at += 4; return v; }
    public long Long() { long v = BitConverter.ToInt64(data, at); at += 8; return v; }
    public void Skip(int n) => at += n;
    public string Unicode(int chars) { string s = Encoding.Unicode.GetString(data, at, chars * 2); at += chars * 2; return s; }
    public byte[] Take(int n) { var b = new byte[n]; Array.Copy(data, at, b, 0, n); at += n; return b; }
    public byte[] UShortBytes() { int n = UShort(); return n == 0xFFFF ? null : Take(n); }

    public byte[] Plp()
    {
        ulong total = (ulong)Long();
        if (total == ulong.MaxValue) return null;
        var result = new MemoryStream();
        for (int chunk = Int(); chunk != 0; chunk = Int()) result.Write(Take(chunk));
        return result.ToArray();
    }
}

/// <summary>Builds a token stream for one response message.</summary>
sealed class TokenWriter
{
    public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
    readonly MemoryStream buffer = new MemoryStream();

    public byte[] ToArray() => buffer.ToArray();
    public void Bytes(params byte[] bytes) => buffer.Write(bytes);
    public void UShort(int value) => Bytes(BitConverter.GetBytes((ushort)value));

    public void Token(byte type, byte[] body)
    {
        Bytes(type);
        if (type != 0x79) UShort(body.Length);
        Bytes(body);
    }

    public void EnvChange(byte type, byte[] newValue, byte[] oldValue) => Token(0xE3, new[] { type }.Concat(newValue).Concat(oldValue).ToArray());

    public void Done(int status, int command, long count, byte token = 0xFD)
    {
        Bytes(token);
        UShort(status);
        UShort(command);
        Bytes(BitConverter.GetBytes(count));
    }

    public void Error(string text)
    {
        var body = new TokenWriter();
        body.Bytes(BitConverter.GetBytes(50000));
        body.Bytes(1, 16);
        body.UShort(text.Length);
        body.Unicode(text);
        body.Bytes(0, 0);
        body.Bytes(BitConverter.GetBytes(1));
        Token(0xAA, body.ToArray());
    }

    public void Unicode(string text) => Bytes(Encoding.Unicode.GetBytes(text));
}
