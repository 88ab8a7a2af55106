// Stand-in for SQL Server's login, for the suite's direct SqlConnection checks.
// Speaks just enough TDS (PRELOGIN, LOGIN7, LOGINACK/ENVCHANGE/ERROR/DONE) to answer SqlConnection.Open();
// the user, password and database are checked by opening a PostgreSQL connection with them.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Npgsql;

namespace SqlServerLogin
{
    public class LoginServer
    {
        const byte PreLogin = 0x12, Login7 = 0x10, TabularResult = 0x04;
        const string ServerName = "SQLSERVERLOGIN";

        readonly TcpListener listener;

        public LoginServer(int port, string postgresHost, int postgresPort)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            PostgresHost = postgresHost;
            PostgresPort = postgresPort;
        }

        public string PostgresHost { get; private set; }
        public int PostgresPort { get; private set; }
        public int Port { get { return ((IPEndPoint) listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    var client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // listener stopped
            }
            catch (ObjectDisposedException)
            {
            }
        }

        void Serve(TcpClient client)
        {
            using (client)
            using (var stream = client.GetStream())
            {
                try
                {
                    var loggedIn = false;
                    byte type;
                    byte[] message;
                    while (ReadMessage(stream, out type, out message))
                    {
                        // Unlike SQL Server, which would run the request, any message after login,
                        // or a repeated PRELOGIN or LOGIN7, gets only error 50000 and a DONE with
                        // the error bit.
                        if (type == PreLogin && !loggedIn)
                            Send(stream, PreLoginResponse());
                        else if (type == Login7 && !loggedIn)
                        {
                            var reply = Login(message, out loggedIn);
                            if (reply == null) return;
                            Send(stream, reply);
                            if (!loggedIn) return;
                        }
                        else
                            Send(stream, Concat(Error(50000, 16, 1, "This SQL Server stand-in serves logins only."), Done(0x02)));
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        byte[] Login(byte[] p, out bool ok)
        {
            ok = false;
            var user = Field(p, 40, false);
            var password = Field(p, 44, true);
            var database = Field(p, 68, false);
            // With no database in LOGIN7 the user's name is used, where SQL Server would use the
            // login's default database.
            if (database.Length == 0) database = user;
            var builder = new NpgsqlConnectionStringBuilder
                {
                    Host = PostgresHost, Port = PostgresPort, Username = user, Password = password,
                    Database = database, Pooling = false, Timeout = 15
                };
            try
            {
                using (var cnn = new NpgsqlConnection(builder.ConnectionString))
                    cnn.Open();
            }
            catch (PostgresException e)
            {
                Console.WriteLine("Login of '{0}' to '{1}': PostgreSQL {2} {3}", user, database, e.SqlState, e.MessageText);
                if (e.SqlState == "28P01" || e.SqlState == "28000")
                    return Concat(Error(18456, 14, 1, string.Format("Login failed for user '{0}'.", user)), Done(0x02));
                if (e.SqlState == "3D000")
                    return Concat(Error(4060, 11, 1, string.Format("Cannot open database \"{0}\" requested by the login. The login failed.", database)), Done(0x02));
                // Other PostgreSQL errors, and below any failure to reach PostgreSQL, close the
                // connection with no reply, where SQL Server would send an error token.
                return null;
            }
            catch (Exception e)
            {
                Console.WriteLine("Login of '{0}' to '{1}': cannot check it against PostgreSQL: {2}", user, database, e.Message);
                return null;
            }
            Console.WriteLine("Login of '{0}' to '{1}': succeeded", user, database);
            ok = true;
            // LOGINACK echoes the client's TDS version, which LOGIN7 sends little-endian and LOGINACK big-endian.
            var loginAck = new MemoryStream();
            loginAck.WriteByte(1);
            for (var i = 7; i >= 4; i--) loginAck.WriteByte(p[i]);
            BVarChar(loginAck, "Microsoft SQL Server");
            loginAck.Write(new byte[] { 14, 0, 0x03, 0xE8 }, 0, 4);
            var envChange = new MemoryStream();
            envChange.WriteByte(1);
            BVarChar(envChange, database);
            BVarChar(envChange, "master");
            return Concat(Token(0xAD, loginAck), Token(0xE3, envChange), Done(0x00));
        }

        static string Field(byte[] p, int at, bool password)
        {
            int offset = BitConverter.ToUInt16(p, at), chars = BitConverter.ToUInt16(p, at + 2);
            var bytes = new byte[chars * 2];
            Array.Copy(p, offset, bytes, 0, bytes.Length);
            if (password)
                for (var i = 0; i < bytes.Length; i++)
                {
                    var b = bytes[i] ^ 0xA5;
                    bytes[i] = (byte) (((b & 0x0F) << 4) | (b >> 4));
                }
            return Encoding.Unicode.GetString(bytes);
        }

        /// <summary>
        /// SQL Server supports at least login encryption, whereas this stub never does, so clients
        /// that require encryption fail only against this stub.
        /// </summary>
        static byte[] PreLoginResponse()
        {
            // VERSION 14.0.1000, ENCRYPTION = ENCRYPT_NOT_SUP, INSTOPT = default instance, THREADID empty, MARS off.
            var options = new[] { new byte[] { 14, 0, 0x03, 0xE8, 0, 0 }, new byte[] { 2 }, new byte[] { 0 }, new byte[0], new byte[] { 0 } };
            var head = new MemoryStream();
            var data = new MemoryStream();
            var start = options.Length * 5 + 1;
            for (var i = 0; i < options.Length; i++)
            {
                head.WriteByte((byte) i);
                head.Write(new[] { (byte) ((start + data.Length) >> 8), (byte) (start + data.Length), (byte) 0, (byte) options[i].Length }, 0, 4);
                data.Write(options[i], 0, options[i].Length);
            }
            head.WriteByte(0xFF);
            return Concat(head.ToArray(), data.ToArray());
        }

        static byte[] Error(int number, byte errorClass, byte state, string message)
        {
            var s = new MemoryStream();
            s.Write(BitConverter.GetBytes(number), 0, 4);
            s.WriteByte(state);
            s.WriteByte(errorClass);
            var text = Encoding.Unicode.GetBytes(message);
            s.Write(BitConverter.GetBytes((ushort) message.Length), 0, 2);
            s.Write(text, 0, text.Length);
            BVarChar(s, ServerName);
            BVarChar(s, "");
            s.Write(BitConverter.GetBytes(1), 0, 4);
            return Token(0xAA, s);
        }

        static byte[] Done(ushort status)
        {
            var s = new byte[13];
            s[0] = 0xFD;
            BitConverter.GetBytes(status).CopyTo(s, 1);
            return s;
        }

        static byte[] Token(byte token, MemoryStream body)
        {
            return Concat(new[] { token }, BitConverter.GetBytes((ushort) body.Length), body.ToArray());
        }

        static void BVarChar(Stream s, string value)
        {
            s.WriteByte((byte) value.Length);
            var bytes = Encoding.Unicode.GetBytes(value);
            s.Write(bytes, 0, bytes.Length);
        }

        static byte[] Concat(params byte[][] parts)
        {
            var s = new MemoryStream();
            foreach (var part in parts) s.Write(part, 0, part.Length);
            return s.ToArray();
        }

        static bool ReadMessage(Stream stream, out byte type, out byte[] message)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            type = 0;
            message = null;
            do
            {
                if (!ReadExactly(stream, header)) return false;
                type = header[0];
                var payload = new byte[((header[2] << 8) | header[3]) - 8];
                if (!ReadExactly(stream, payload)) return false;
                body.Write(payload, 0, payload.Length);
            }
            while ((header[1] & 0x01) == 0);
            message = body.ToArray();
            return true;
        }

        static bool ReadExactly(Stream stream, byte[] buffer)
        {
            for (int read = 0, n; read < buffer.Length; read += n)
                if ((n = stream.Read(buffer, read, buffer.Length - read)) == 0) return false;
            return true;
        }

        static void Send(Stream stream, byte[] payload)
        {
            // One packet: type 4 (tabular result), status EOM; replies here stay well below the 4096-byte packet size.
            var header = new byte[] { TabularResult, 0x01, (byte) ((payload.Length + 8) >> 8), (byte) (payload.Length + 8), 0, 0, 1, 0 };
            stream.Write(Concat(header, payload), 0, payload.Length + 8);
        }
    }
}
