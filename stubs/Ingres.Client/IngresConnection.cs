// A plain stand-in for the Ingres .NET data provider, which SqlDynamite's IngresMetadataFinder calls: only its
// connection. No Ingres server or client can be had here and the stand-in speaks no protocol:
// opening tries the server's port (Host and Port) and fails as the provider does when no
// server answers.
using System;
using System.Data;
using System.Data.Common;
using System.Net.Sockets;

namespace Ingres.Client
{
    public class IngresConnection : DbConnection
    {
        public IngresConnection(string connectionString)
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
            string host = fields.TryGetValue("Host", out object h) ? h.ToString() : "localhost";
            int port = fields.TryGetValue("Port", out object p) && int.TryParse(p.ToString(), out int number) ? number : 21064;
            try
            {
                using (var client = new TcpClient())
                    client.Connect(host, port);
            }
            catch (SocketException e)
            {
                throw new IngresException("Unable to connect to Ingres server " + host + ":" + port + ": " + e.Message);
            }
            throw new IngresException("Unable to connect to Ingres server " + host + ":" + port + ": this stand-in of the provider speaks no protocol.");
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

    public class IngresException : DbException
    {
        public IngresException(string message) : base(message)
        {
        }
    }
}
