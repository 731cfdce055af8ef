// Stand-in for SQL Server: runs the T-SQL that reaches the TDS listener on a SQLite file through
// Microsoft.Data.Sqlite, rewording only what SQLite reads otherwise (TOP, + between strings, getdate(),
// computed columns), keeping CREATE PROCEDURE bodies and running them with the call's parameters.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

sealed class SqlEngine : IDisposable
{
    enum Kind { Int4, Int8, Real, Float, Bit, DateTime, Text }

    const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
    readonly SqliteConnection db;
    SqliteTransaction transaction;
    string lastError;

    public SqlEngine(string file)
    {
        db = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false }.ToString());
        db.Open();
        using var cmd = db.CreateCommand();
        cmd.CommandText = "pragma journal_mode=wal; create table if not exists __procedures(name text primary key collate nocase, body text)";
        cmd.ExecuteNonQuery();
    }

    public void Dispose() => db.Dispose();

    public void Begin() => transaction ??= db.BeginTransaction(deferred: true);

    public void Commit()
    {
        transaction?.Commit();
        transaction = null;
    }

    public void Rollback()
    {
        transaction?.Rollback();
        transaction = null;
    }

    /// <summary>Runs a script whose batches are split on GO lines; throws on the first failing batch.</summary>
    public void RunScript(string script)
    {
        foreach (string batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
        {
            if (batch.Trim().Length > 0 && !Execute(batch, new Dictionary<string, object>(), false, new TokenWriter()))
                throw new InvalidOperationException(lastError);
        }
    }

    public string ProcedureBody(string name)
    {
        using var cmd = db.CreateCommand();
        cmd.Transaction = transaction;
        cmd.CommandText = "select body from __procedures where name=@name";
        cmd.Parameters.AddWithValue("@name", Regex.Replace(name, @"^\[?dbo\]?\.", "", RegexOptions.IgnoreCase).Trim('[', ']'));
        return cmd.ExecuteScalar() as string;
    }

    /// <summary>
    /// Runs a batch (or a procedure's body when inProcedure) and writes its results; false after an error,
    /// which is written as an ERROR token and a final DONE.
    /// </summary>
    public bool Execute(string sql, Dictionary<string, object> values, bool inProcedure, TokenWriter w)
    {
        byte doneToken = (byte)(inProcedure ? 0xFF : 0xFD);
        try
        {
            Match procedure = Regex.Match(sql, @"^(?:\s*--[^\n]*)*\s*create\s+proc(?:edure)?\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?.*?\bas\b(.*)$", Options);
            if (procedure.Success)
            {
                using var cmd = db.CreateCommand();
                cmd.Transaction = transaction;
                // An existing procedure is silently overwritten, whereas SQL Server's CREATE
                // PROCEDURE fails when the name is taken. The declared parameter list is dropped,
                // so call values are neither converted to the declared types nor given declared
                // defaults.
                cmd.CommandText = "insert or replace into __procedures(name, body) values(@name, @body)";
                cmd.Parameters.AddWithValue("@name", procedure.Groups[1].Value);
                cmd.Parameters.AddWithValue("@body", procedure.Groups[2].Value);
                cmd.ExecuteNonQuery();
                w.Done(inProcedure ? TokenWriter.DoneMore : 0, 0, 0, doneToken);
                return true;
            }
            // Statements must be separated by semicolons here. T-SQL lets statements follow one
            // another without them, which SQLite does not accept.
            List<string> statements = Split(sql);
            for (int i = 0; i < statements.Count; i++)
            {
                int more = inProcedure || i < statements.Count - 1 ? TokenWriter.DoneMore : 0;
                using var cmd = db.CreateCommand();
                cmd.Transaction = transaction;
                cmd.CommandText = Translate(statements[i]);
                foreach (var value in values) cmd.Parameters.AddWithValue(value.Key.ToLowerInvariant(), value.Value);
                using var reader = cmd.ExecuteReader();
                if (reader.FieldCount > 0)
                {
                    int rows = WriteRows(reader, w);
                    w.Done(more | TokenWriter.DoneCount, 0xC1, rows, doneToken);
                    continue;
                }
                string verb = Regex.Match(statements[i], @"^\s*(\w+)").Groups[1].Value.ToLowerInvariant();
                int command = verb == "insert" ? 0xC3 : verb == "delete" ? 0xC4 : verb == "update" ? 0xC5 : 0;
                w.Done(more | (command != 0 ? TokenWriter.DoneCount : 0), command, command != 0 ? reader.RecordsAffected : 0, doneToken);
            }
            if (statements.Count == 0) w.Done(inProcedure ? TokenWriter.DoneMore : 0, 0, 0, doneToken);
            return true;
        }
        catch (Exception e) when (e is SqliteException || e is InvalidOperationException || e is FormatException)
        {
            lastError = e.Message;
            w.Error(e.Message);
            w.Done(TokenWriter.DoneError, 0, 0);
            return false;
        }
    }

    /// <summary>T-SQL that SQLite reads otherwise, reworded; parameter names (outside strings) lower-cased, as T-SQL ignores their case.</summary>
    static string Translate(string sql)
    {
        sql = Regex.Replace(sql, @"'(?:[^']|'')*'|@(\w+)", m => m.Groups[1].Success ? m.Value.ToLowerInvariant() : m.Value);
        // getdate() becomes SQLite text with whole seconds, so times lose SQL Server's millisecond
        // part.
        sql = Regex.Replace(sql, @"\bgetdate\s*\(\s*\)", "datetime('now','localtime')", RegexOptions.IgnoreCase);
        for (string before = null; before != sql;)
        {
            before = sql;
            sql = Regex.Replace(sql, @"('(?:[^']|'')*')\s*\+\s*'", "$1||'");
        }
        Match top = Regex.Match(sql, @"^\s*select\s+(distinct\s+)?top\s*\(?\s*(\d+)\s*\)?\s", Options);
        if (top.Success)
            sql = "select " + top.Groups[1].Value + sql.Substring(top.Length) + " limit " + top.Groups[2].Value;
        if (Regex.IsMatch(sql, @"^\s*create\s+table", Options))
            sql = Regex.Replace(sql, @"(\[?\w+\]?)\s+as\s*\(([^()]*)\)", "$1 generated always as ($2)", RegexOptions.IgnoreCase);
        return sql;
    }

    /// <summary>Splits a batch into statements on semicolons outside strings, brackets and comments.</summary>
    static List<string> Split(string sql)
    {
        var statements = new List<string>();
        var current = new StringBuilder();
        for (int i = 0; i < sql.Length; i++)
        {
            char c = sql[i];
            if (c == '\'' || c == '"' || c == '[')
            {
                char close = c == '[' ? ']' : c;
                int end = sql.IndexOf(close, i + 1);
                if (end < 0) end = sql.Length - 1;
                current.Append(sql, i, end - i + 1);
                i = end;
            }
            else if (c == '-' && i + 1 < sql.Length && sql[i + 1] == '-')
            {
                int end = sql.IndexOf('\n', i);
                i = end < 0 ? sql.Length : end;
                current.Append('\n');
            }
            else if (c == ';')
            {
                statements.Add(current.ToString());
                current.Clear();
            }
            else current.Append(c);
        }
        statements.Add(current.ToString());
        return statements.Where(s => s.Trim().Length > 0).ToList();
    }

    static int WriteRows(SqliteDataReader reader, TokenWriter result)
    {
        var w = new TokenWriter(); // written to result only once every value has converted
        int columns = reader.FieldCount;
        var declared = new string[columns];
        for (int i = 0; i < columns; i++)
        {
            try { declared[i] = reader.GetDataTypeName(i); }
            catch (InvalidOperationException) { }
        }
        var rows = new List<object[]>();
        while (reader.Read())
        {
            var row = new object[columns];
            reader.GetValues(row);
            rows.Add(row);
        }
        var kinds = new Kind[columns];
        w.Bytes(0x81);
        w.UShort(columns);
        for (int i = 0; i < columns; i++)
        {
            kinds[i] = KindOf(declared[i], rows.Select(r => r[i]));
            w.Bytes(0, 0, 0, 0);
            w.UShort(0x0001); // nullable
            switch (kinds[i])
            {
                case Kind.Int4: w.Bytes(0x26, 4); break;
                case Kind.Int8: w.Bytes(0x26, 8); break;
                case Kind.Real: w.Bytes(0x6D, 4); break;
                case Kind.Float: w.Bytes(0x6D, 8); break;
                case Kind.Bit: w.Bytes(0x68, 1); break;
                case Kind.DateTime: w.Bytes(0x6F, 8); break;
                // Other types, including decimal, money and char(n), come back as unpadded
                // nvarchar text, and every column is reported as nullable. SQL Server sends each
                // column's own type, so a reader calling GetDecimal on such a column fails here.
                default: w.Bytes(0xE7); w.UShort(8000); w.Bytes(TdsSession.Collation); break;
            }
            string name = reader.GetName(i);
            w.Bytes((byte)name.Length);
            w.Unicode(name);
        }
        foreach (object[] row in rows)
        {
            w.Bytes(0xD1);
            for (int i = 0; i < columns; i++) WriteValue(w, kinds[i], row[i]);
        }
        result.Bytes(w.ToArray());
        return rows.Count;
    }

    /// <summary>The TDS type of a column: from its declared type, else from the values SQLite holds.</summary>
    static Kind KindOf(string declared, IEnumerable<object> values)
    {
        // Without a declared type (an expression), SQLite names the value's storage class in capitals;
        // REAL is left out, as a column declared real (SQL Server's 4-byte float) is named so too.
        if (declared == null || declared == "INTEGER" || declared == "TEXT" || declared == "BLOB")
        {
            object first = values.FirstOrDefault(v => v != DBNull.Value);
            if (first is long) return values.All(v => v == DBNull.Value || (long)v == (int)(long)v) ? Kind.Int4 : Kind.Int8;
            return first is double ? Kind.Float : Kind.Text;
        }
        string type = declared.ToLowerInvariant();
        if (type.Contains("bigint")) return Kind.Int8;
        if (type.Contains("int")) return Kind.Int4;
        if (type.Contains("real")) return Kind.Real;
        if (type.Contains("float")) return Kind.Float;
        if (type == "bit") return Kind.Bit;
        // tinyint and smallint are sent as int, and every type containing "date" is sent as
        // datetime. SQL Server sends each of these as its own type.
        if (type.Contains("date")) return Kind.DateTime;
        return Kind.Text;
    }

    static void WriteValue(TokenWriter w, Kind kind, object value)
    {
        var culture = CultureInfo.InvariantCulture;
        if (value == DBNull.Value || (kind != Kind.Text && value is string s && s.Trim() == ""))
        {
            if (kind == Kind.Text) w.UShort(0xFFFF);
            else w.Bytes(0);
            return;
        }
        switch (kind)
        {
            case Kind.Int4: w.Bytes(4); w.Bytes(BitConverter.GetBytes(Convert.ToInt32(value, culture))); break;
            case Kind.Int8: w.Bytes(8); w.Bytes(BitConverter.GetBytes(Convert.ToInt64(value, culture))); break;
            case Kind.Real: w.Bytes(4); w.Bytes(BitConverter.GetBytes(Convert.ToSingle(value, culture))); break;
            case Kind.Float: w.Bytes(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(value, culture))); break;
            case Kind.Bit: w.Bytes(1, (byte)(Convert.ToInt64(value, culture) != 0 ? 1 : 0)); break;
            case Kind.DateTime:
                DateTime time = DateTime.Parse(Convert.ToString(value, culture), culture);
                w.Bytes(8);
                w.Bytes(BitConverter.GetBytes((time.Date - new DateTime(1900, 1, 1)).Days));
                w.Bytes(BitConverter.GetBytes((uint)Math.Round(time.TimeOfDay.TotalMilliseconds * 0.3)));
                break;
            default:
                byte[] text = Encoding.Unicode.GetBytes(Convert.ToString(value, culture));
                w.UShort(text.Length);
                w.Bytes(text);
                break;
        }
    }
}
