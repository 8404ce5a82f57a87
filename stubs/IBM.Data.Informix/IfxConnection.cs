// A plain stand-in for the Informix .NET provider, which SqlDynamite's InformixMetadataFinder calls: only its
// connection. No Informix server or client can be had here and the stand-in speaks no protocol:
// opening tries the server's port (Host and Service) and fails as the provider does when no
// server answers.
using System;
using System.Data;
using System.Data.Common;
using System.Net.Sockets;

namespace IBM.Data.Informix
{
    public class IfxConnection : DbConnection
    {
        public IfxConnection(string connectionString)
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
            int port = fields.TryGetValue("Service", out object p) && int.TryParse(p.ToString(), out int number) ? number : 9088;
            try
            {
                using (var client = new TcpClient())
                    client.Connect(host, port);
            }
            catch (SocketException e)
            {
                throw new IfxException("Unable to connect to Informix server " + host + ":" + port + ": " + e.Message);
            }
            throw new IfxException("Unable to connect to Informix server " + host + ":" + port + ": this stand-in of the provider speaks no protocol.");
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

    public class IfxException : DbException
    {
        public IfxException(string message) : base(message)
        {
        }
    }
}
