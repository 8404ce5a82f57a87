// A plain stand-in for SAP's SQL Anywhere .NET provider, which SqlDynamite's SybaseAnywhereMetadataFinder calls: only its
// connection. No SQL Anywhere server, file engine or client can be had here and the stand-in reads
// no database: opening checks a file that isn't there, or the server's port (Host), and fails as the provider does when neither answers; otherwise it says it can't.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;

namespace iAnywhere.Data.SQLAnywhere
{
    public class SAConnection : DbConnection
    {
        public SAConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => "";

        public override string DataSource => "";

        public override string ServerVersion => "";

        public override ConnectionState State => ConnectionState.Closed;

        public override void Open()
        {
            var fields = new DbConnectionStringBuilder { ConnectionString = ConnectionString };
            if (fields.TryGetValue("DatabaseFile", out object file) && !File.Exists(file.ToString()))
                throw new SAException("Specified database file not found: " + file);
            if (fields.TryGetValue("Host", out object h) && h.ToString() != "")
            {
                // The server may end in ":port".
                string[] hostPort = h.ToString().Split(':');
                int port = hostPort.Length > 1 ? int.Parse(hostPort[1]) : fields.TryGetValue("Port", out object p) ? int.Parse(p.ToString()) : 2638;
                try
                {
                    using (var client = new TcpClient())
                        client.Connect(hostPort[0], port);
                }
                catch (SocketException e)
                {
                    throw new SAException("Unable to connect to the SQL Anywhere server " + hostPort[0] + ":" + port + ": " + e.Message);
                }
            }
            throw new SAException("This stand-in of the SQL Anywhere provider can't open a database.");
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

    public class SAException : DbException
    {
        public SAException(string message) : base(message)
        {
        }
    }
}
