// The part that the plain stand-ins of the database providers share, linked into each of their
// projects: a connection that reads no database. A stand-in's Open checks the database file or
// the server's port that its connection string names, and fails as its provider does when
// neither is there; otherwise it says it can't open a database.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;

namespace Stubs
{
    public abstract class StandInConnection : DbConnection
    {
        protected StandInConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => "";

        public override string DataSource => "";

        public override string ServerVersion => "";

        public override ConnectionState State => ConnectionState.Closed;

        /// <summary>
        /// The provider's own exception with this message.
        /// </summary>
        protected abstract DbException Error(string message);

        protected DbConnectionStringBuilder Fields => new DbConnectionStringBuilder { ConnectionString = ConnectionString };

        /// <summary>
        /// Fails as the provider does when the database file that the field names isn't there.
        /// </summary>
        protected void CheckFile(string field)
        {
            if (Fields.TryGetValue(field, out object file) && !File.Exists(file.ToString()))
                throw Error("Specified database file not found: " + file);
        }

        /// <summary>
        /// Fails as the provider does when nothing answers at host:port.
        /// </summary>
        protected void CheckPort(string host, int port, string server)
        {
            try
            {
                using (var client = new TcpClient())
                    client.Connect(host, port);
            }
            catch (SocketException e)
            {
                throw Error("Unable to connect to " + server + " " + host + ":" + port + ": " + e.Message);
            }
        }

        /// <summary>
        /// Checks the port of the server that the field names, where it names one; the server may
        /// end in ":port", else the Port field or defaultPort gives it.
        /// </summary>
        protected void CheckServer(string field, int defaultPort, string server)
        {
            DbConnectionStringBuilder fields = Fields;
            if (fields.TryGetValue(field, out object h) && h.ToString() != "")
            {
                string[] hostPort = h.ToString().Split(':');
                CheckPort(hostPort[0], hostPort.Length > 1 ? int.Parse(hostPort[1]) : fields.TryGetValue("Port", out object p) ? int.Parse(p.ToString()) : defaultPort, server);
            }
        }

        public override void Close()
        {
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            throw new NotSupportedException();
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new NotSupportedException();
        }
    }
}
