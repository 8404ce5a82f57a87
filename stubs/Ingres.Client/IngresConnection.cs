// A plain stand-in for the Ingres .NET data provider, which SqlDynamite's IngresMetadataFinder calls: only its
// connection. No Ingres server or client can be had here and the stand-in speaks no protocol:
// opening tries the server's port (Host and Port) and fails as the provider does when no
// server answers.
using System.Data.Common;
using Stubs;

namespace Ingres.Client
{
    public class IngresConnection : StandInConnection
    {
        public IngresConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            DbConnectionStringBuilder fields = Fields;
            string host = fields.TryGetValue("Host", out object h) ? h.ToString() : "localhost";
            int port = fields.TryGetValue("Port", out object p) && int.TryParse(p.ToString(), out int number) ? number : 21064;
            CheckPort(host, port, "Ingres server");
            throw Error("Unable to connect to Ingres server " + host + ":" + port + ": this stand-in of the provider speaks no protocol.");
        }

        protected override DbException Error(string message)
        {
            return new IngresException(message);
        }
    }

    public class IngresException : DbException
    {
        public IngresException(string message) : base(message)
        {
        }
    }
}
