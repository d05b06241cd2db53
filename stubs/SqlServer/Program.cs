// Stand-in for Microsoft SQL Server: answers SqlClient over TDS 7.4 on 127.0.0.1 and runs every statement in SQLite.
// Usage: SqlServer <port> <database file> <schema script>   (the schema script runs once, on a new database file)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    public static class Program
    {
        static string connectionString;

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            bool isNew = !File.Exists(args[1]);
            connectionString = new SqliteConnectionStringBuilder { DataSource = args[1], DefaultTimeout = 30 }.ToString();
            if (isNew)
            {
                using (SqliteConnection con = new SqliteConnection(connectionString))
                {
                    con.Open();
                    SqliteCommand cmd = con.CreateCommand();
                    cmd.CommandText = File.ReadAllText(args[2]);
                    cmd.ExecuteNonQuery();
                }
            }
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new Session(client, connectionString).Run()) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection: reads TDS messages and answers them.</summary>
    class Session
    {
        const byte SqlBatch = 0x01, Rpc = 0x03, Attention = 0x06, TransactionManager = 0x0E, Login7 = 0x10, PreLogin = 0x12;
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        readonly TcpClient client;
        readonly NetworkStream stream;
        readonly SqliteConnection sqlite;
        long transactionId;

        public Session(TcpClient client, string connectionString)
        {
            this.client = client;
            stream = client.GetStream();
            sqlite = new SqliteConnection(connectionString);
        }

        public void Run()
        {
            try
            {
                sqlite.Open();
                byte type;
                byte[] message;
                while ((message = ReadMessage(out type)) != null)
                {
                    TdsWriter w = new TdsWriter();
                    switch (type)
                    {
                        case PreLogin: PreLoginReply(w); break;
                        case Login7: LoginReply(w); break;
                        case SqlBatch: Batch(message, w); break;
                        case Rpc: RemoteCall(message, w); break;
                        case TransactionManager: Transaction(message, w); break;
                        case Attention: w.Done(0xFD, 0x20, 0, 0); break;
                        default: throw new InvalidDataException("TDS message type " + type);
                    }
                    Send(w.ToArray());
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                sqlite.Dispose();
                client.Close();
            }
        }

        byte[] ReadMessage(out byte type)
        {
            MemoryStream payload = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadFully(header, 8)) return null;
                type = header[0];
                byte[] body = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadFully(body, body.Length)) return null;
                payload.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0) return payload.ToArray();
            }
        }

        bool ReadFully(byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0) return false;
                read += n;
            }
            return true;
        }

        void Send(byte[] payload)
        {
            // Replies are always cut into 4096-byte packets, whatever packet size the client asked
            // for at login, while SQL Server uses the negotiated size.
            const int size = 4096 - 8;
            byte id = 1;
            int offset = 0;
            do
            {
                int n = Math.Min(size, payload.Length - offset);
                bool last = offset + n == payload.Length;
                byte[] packet = new byte[n + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(last ? 0x01 : 0x00);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = id++;
                Buffer.BlockCopy(payload, offset, packet, 8, n);
                stream.Write(packet, 0, packet.Length);
                offset += n;
            } while (offset < payload.Length);
        }

        static void PreLoginReply(TdsWriter w)
        {
            // option rows: token, offset, length (big-endian); data starts after 5 rows and the terminator
            byte[][] data = { new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }, new byte[] { 0x02 }, new byte[] { 0 }, new byte[4], new byte[] { 0 } };
            int offset = 5 * 5 + 1;
            for (int i = 0; i < data.Length; i++)
            {
                w.Byte((byte)i);
                w.Byte((byte)(offset >> 8)); w.Byte((byte)offset);
                w.Byte(0); w.Byte((byte)data[i].Length);
                offset += data[i].Length;
            }
            w.Byte(0xFF);
            foreach (byte[] d in data) w.Bytes(d);
        }

        /// <summary>
        /// The LOGIN7 message is never read, so any user name, password and database are accepted
        /// and the same fixed database is always reported, while SQL Server checks the credentials
        /// and refuses a failed login.
        /// </summary>
        static void LoginReply(TdsWriter w)
        {
            w.EnvChange(1, BVarChar("SimpleBBS"), BVarChar("master"));
            w.EnvChange(7, BVarByte(Collation), BVarByte(new byte[0]));
            w.EnvChange(4, BVarChar("4096"), BVarChar("4096"));
            TdsWriter ack = new TdsWriter();
            ack.Byte(1);
            ack.Bytes(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            ack.Bytes(BVarChar("SQL Server stand-in"));
            ack.Bytes(new byte[] { 11, 0, 0x0C, 0x38 });
            w.Byte(0xAD);
            w.Token(ack.ToArray());
            w.Done(0xFD, 0, 0, 0);
        }

        void Batch(byte[] message, TdsWriter w)
        {
            int pos = BitConverter.ToInt32(message, 0);
            // The batch text goes to SQLite as it stands, so only SQL that SQLite understands
            // runs, and T-SQL-only syntax gets an error here where SQL Server would run it.
            string sql = Encoding.Unicode.GetString(message, pos, message.Length - pos);
            Execute(sql, new List<SqliteParameter>(), w, 0xFD);
        }

        void RemoteCall(byte[] message, TdsWriter w)
        {
            TdsReader r = new TdsReader(message, BitConverter.ToInt32(message, 0));
            ushort nameLength = r.UShort();
            // Only sp_executesql called by its numeric id is served, and any other procedure ends
            // the session with an exception instead of an error reply, while SQL Server runs any
            // stored procedure. The parameter-definition string is read but skipped, so parameter
            // types come only from the values sent.
            if (nameLength != 0xFFFF || r.UShort() != 10)
            {
                throw new InvalidDataException("only sp_executesql is served");
            }
            r.UShort();
            string sql = null;
            List<SqliteParameter> parameters = new List<SqliteParameter>();
            for (int i = 0; r.More; i++)
            {
                string name = r.BVarChar();
                r.Byte();
                object value = r.Value();
                if (i == 0) sql = (string)value;
                else if (i > 1) parameters.Add(new SqliteParameter(name, value ?? DBNull.Value));
            }
            Execute(sql, parameters, w, 0xFF);
            if (!w.Failed)
            {
                w.Byte(0x79);
                w.Int(0);
                w.Done(0xFE, 0, 0, 0);
            }
        }

        void Transaction(byte[] message, TdsWriter w)
        {
            TdsReader r = new TdsReader(message, BitConverter.ToInt32(message, 0));
            ushort request = r.UShort();
            byte[] descriptor = BitConverter.GetBytes(transactionId);
            try
            {
                // Only begin, commit and rollback requests are served, and nothing after the
                // request type is read, so an isolation level sent with a begin request has no
                // effect. SQL Server also serves save points and other requests and honors the
                // requested isolation level.
                if (request == 5)
                {
                    Run("BEGIN");
                    descriptor = BitConverter.GetBytes(++transactionId);
                    w.EnvChange(8, BVarByte(descriptor), BVarByte(new byte[0]));
                }
                else if (request == 7 || request == 8)
                {
                    Run(request == 7 ? "COMMIT" : "ROLLBACK");
                    w.EnvChange((byte)(request == 7 ? 9 : 10), BVarByte(new byte[0]), BVarByte(descriptor));
                }
                else
                {
                    throw new InvalidDataException("transaction request " + request);
                }
                w.Done(0xFD, 0, 0, 0);
            }
            catch (Exception e)
            {
                w.Error(e.Message, 0xFD);
            }
        }

        void Run(string sql)
        {
            SqliteCommand cmd = sqlite.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        /// <summary>Runs the statements and writes each result set, then the row count.</summary>
        void Execute(string sql, List<SqliteParameter> parameters, TdsWriter w, byte done)
        {
            try
            {
                SqliteCommand cmd = sqlite.CreateCommand();
                cmd.CommandText = sql;
                cmd.Parameters.AddRange(parameters);
                using (SqliteDataReader reader = cmd.ExecuteReader())
                {
                    do
                    {
                        if (reader.FieldCount > 0) ResultSet(reader, w, done);
                    } while (reader.NextResult());
                    int count = reader.RecordsAffected;
                    w.Done(done, (ushort)(count >= 0 ? 0x10 : 0), 0, count >= 0 ? count : 0);
                }
            }
            catch (Exception e)
            {
                w.Error(e.Message, done == 0xFD ? done : (byte)0xFE);
            }
        }

        static void ResultSet(SqliteDataReader reader, TdsWriter w, byte done)
        {
            List<object[]> rows = new List<object[]>();
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                rows.Add(row);
            }
            // column kinds: 'i' int, 'l' bigint, 'f' float, 's' text
            char[] kinds = new char[reader.FieldCount];
            w.Byte(0x81);
            w.UShort((ushort)kinds.Length);
            for (int c = 0; c < kinds.Length; c++)
            {
                string declared = reader.GetDataTypeName(c).ToUpperInvariant();
                object sample = rows.Find(row => !(row[c] is DBNull))?[c];
                // Every column comes back as int, bigint, float or nvarchar(max), picked from the
                // SQLite declared type or, for an undeclared column, the first non-null value.
                // Dates, decimals, bits and other types therefore arrive as text, while SQL Server
                // returns each column's own type.
                kinds[c] = declared == "INT" ? 'i' : declared.Contains("INT") || (declared == "" && sample is long) ? 'l'
                    : declared.Contains("REAL") || declared.Contains("FLOA") || declared.Contains("DOUB") || (declared == "" && sample is double) ? 'f' : 's';
                w.Int(0);
                w.UShort(0x0001);
                switch (kinds[c])
                {
                    case 'i': w.Byte(0x26); w.Byte(4); break;
                    case 'l': w.Byte(0x26); w.Byte(8); break;
                    case 'f': w.Byte(0x6D); w.Byte(8); break;
                    default: w.Byte(0xE7); w.UShort(0xFFFF); w.Bytes(Collation); break;
                }
                w.Bytes(BVarChar(reader.GetName(c)));
            }
            foreach (object[] row in rows)
            {
                w.Byte(0xD1);
                for (int c = 0; c < kinds.Length; c++)
                {
                    object v = row[c];
                    if (kinds[c] == 's') { w.Plp(v is DBNull ? null : v is byte[] ? Encoding.UTF8.GetString((byte[])v) : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)); continue; }
                    if (v is DBNull) { w.Byte(0); continue; }
                    byte[] bytes = kinds[c] == 'i' ? BitConverter.GetBytes(Convert.ToInt32(v)) : kinds[c] == 'l' ? BitConverter.GetBytes(Convert.ToInt64(v)) : BitConverter.GetBytes(Convert.ToDouble(v));
                    w.Byte((byte)bytes.Length);
                    w.Bytes(bytes);
                }
            }
            w.Done(done, 0x11, 0xC1, rows.Count);
        }

        static byte[] BVarChar(string s)
        {
            byte[] b = Encoding.Unicode.GetBytes(s);
            byte[] r = new byte[b.Length + 1];
            r[0] = (byte)s.Length;
            Buffer.BlockCopy(b, 0, r, 1, b.Length);
            return r;
        }

        static byte[] BVarByte(byte[] b)
        {
            byte[] r = new byte[b.Length + 1];
            r[0] = (byte)b.Length;
            Buffer.BlockCopy(b, 0, r, 1, b.Length);
            return r;
        }
    }

    /// <summary>Builds a reply's token stream (little-endian).</summary>
    class TdsWriter
    {
        readonly MemoryStream ms = new MemoryStream();
        public bool Failed;

        public void Byte(byte b) { ms.WriteByte(b); }
        public void Bytes(byte[] b) { ms.Write(b, 0, b.Length); }
        public void UShort(ushort v) { Bytes(BitConverter.GetBytes(v)); }
        public void Int(int v) { Bytes(BitConverter.GetBytes(v)); }
        public void Token(byte[] body) { UShort((ushort)body.Length); Bytes(body); }
        public byte[] ToArray() { return ms.ToArray(); }

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            Byte(0xE3);
            UShort((ushort)(1 + newValue.Length + oldValue.Length));
            Byte(type);
            Bytes(newValue);
            Bytes(oldValue);
        }

        public void Done(byte token, ushort status, ushort command, long count)
        {
            Byte(token);
            UShort(status);
            UShort(command);
            Bytes(BitConverter.GetBytes(count));
        }

        public void Plp(string s)
        {
            if (s == null) { Bytes(BitConverter.GetBytes(ulong.MaxValue)); return; }
            byte[] b = Encoding.Unicode.GetBytes(s);
            Bytes(BitConverter.GetBytes((ulong)b.Length));
            if (b.Length > 0) { Int(b.Length); Bytes(b); }
            Int(0);
        }

        /// <summary>ERROR token (class 16), then the closing DONE with its error bit.</summary>
        public void Error(string message, byte done)
        {
            // Every failure is reported with the same error number, severity 16 and state 1,
            // carrying only the exception text, while SQL Server gives each error its own number
            // and severity.
            TdsWriter e = new TdsWriter();
            e.Int(50000);
            e.Byte(1);
            e.Byte(16);
            e.UShort((ushort)message.Length);
            e.Bytes(Encoding.Unicode.GetBytes(message));
            e.Byte(0);
            e.Byte(0);
            e.Int(1);
            Byte(0xAA);
            Token(e.ToArray());
            Done(done, 0x02, 0, 0);
            Failed = true;
        }
    }

    /// <summary>Reads RPC parameters: names, TYPE_INFO and values.</summary>
    class TdsReader
    {
        readonly byte[] b;
        int pos;

        public TdsReader(byte[] buffer, int start) { b = buffer; pos = start; }
        public bool More { get { return pos < b.Length; } }
        public byte Byte() { return b[pos++]; }
        public ushort UShort() { pos += 2; return BitConverter.ToUInt16(b, pos - 2); }
        public int Int() { pos += 4; return BitConverter.ToInt32(b, pos - 4); }
        byte[] Take(int n) { byte[] r = new byte[n]; Buffer.BlockCopy(b, pos, r, 0, n); pos += n; return r; }
        public string BVarChar() { return Encoding.Unicode.GetString(Take(Byte() * 2)); }

        public object Value()
        {
            byte type = Byte();
            switch (type)
            {
                case 0xE7: // NVARCHAR
                case 0xA7: // VARCHAR
                    {
                        ushort max = UShort();
                        Take(5);
                        byte[] data = max == 0xFFFF ? Plp() : Short();
                        return data == null ? null : type == 0xE7 ? Encoding.Unicode.GetString(data) : Encoding.UTF8.GetString(data);
                    }
                case 0x63: // NTEXT
                    {
                        Int();
                        Take(5);
                        int length = Int();
                        return length < 0 ? null : Encoding.Unicode.GetString(Take(length));
                    }
                case 0x26: // INTN
                case 0x68: // BITN
                case 0x6D: // FLTN
                case 0x6F: // DATETIMN
                    {
                        Byte();
                        int length = Byte();
                        if (length == 0) return null;
                        byte[] v = Take(length);
                        if (type == 0x6D) return length == 8 ? BitConverter.ToDouble(v, 0) : BitConverter.ToSingle(v, 0);
                        if (type == 0x6F)
                        {
                            DateTime day = new DateTime(1900, 1, 1);
                            DateTime t = length == 8 ? day.AddDays(BitConverter.ToInt32(v, 0)).AddMilliseconds(BitConverter.ToUInt32(v, 4) * 10 / 3.0)
                                : day.AddDays(BitConverter.ToUInt16(v, 0)).AddMinutes(BitConverter.ToUInt16(v, 2));
                            return t.ToString("s");
                        }
                        long n = 0;
                        for (int i = length - 1; i >= 0; i--) n = (n << 8) | v[i];
                        return length == 4 ? (int)n : length == 2 ? (short)n : n;
                    }
                default:
                    throw new InvalidDataException("parameter type 0x" + type.ToString("X2") + " is not served");
            }
        }

        byte[] Short()
        {
            ushort length = UShort();
            return length == 0xFFFF ? null : Take(length);
        }

        byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(Take(8), 0);
            if (total == ulong.MaxValue) return null;
            MemoryStream ms = new MemoryStream();
            for (int n = Int(); n > 0; n = Int()) ms.Write(Take(n), 0, n);
            return ms.ToArray();
        }
    }
}
