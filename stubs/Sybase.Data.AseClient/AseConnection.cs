// A plain stand-in for SAP's ASE ADO.NET provider, which SqlDynamite's SybaseMetadataFinder calls: only its
// connection. No ASE server, file engine or client can be had here and the stand-in reads
// no database: opening checks a file that isn't there, or the server's port (Data Source), and fails as the provider does when neither answers; otherwise it says it can't.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;

namespace Sybase.Data.AseClient
{
    public class AseConnection : DbConnection
    {
        public AseConnection(string connectionString)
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
            if (fields.TryGetValue("Data Source", out object h) && h.ToString() != "")
            {
                // The server may end in ":port".
                string[] hostPort = h.ToString().Split(':');
                int port = hostPort.Length > 1 ? int.Parse(hostPort[1]) : fields.TryGetValue("Port", out object p) ? int.Parse(p.ToString()) : 5000;
                try
                {
                    using (var client = new TcpClient())
                        client.Connect(hostPort[0], port);
                }
                catch (SocketException e)
                {
                    throw new AseException("Unable to connect to the ASE server " + hostPort[0] + ":" + port + ": " + e.Message);
                }
            }
            throw new AseException("This stand-in of the ASE provider can't open a database.");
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

    public class AseException : DbException
    {
        public AseException(string message) : base(message)
        {
        }
    }
}
