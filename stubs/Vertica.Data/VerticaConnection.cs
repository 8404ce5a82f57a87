// A plain stand-in for Vertica's ADO.NET provider, which SqlDynamite's VerticaMetadataFinder calls: only its
// connection. No Vertica server or client can be had here and the stand-in speaks no protocol:
// opening tries the server's port (Host and Port) and fails as the provider does when no
// server answers.
using System.Data.Common;
using Stubs;

namespace Vertica.Data.VerticaClient
{
    public class VerticaConnection : StandInConnection
    {
        public VerticaConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            DbConnectionStringBuilder fields = Fields;
            string host = fields.TryGetValue("Host", out object h) ? h.ToString() : "localhost";
            int port = fields.TryGetValue("Port", out object p) && int.TryParse(p.ToString(), out int number) ? number : 5433;
            CheckPort(host, port, "Vertica server");
            throw Error("Unable to connect to Vertica server " + host + ":" + port + ": this stand-in of the provider speaks no protocol.");
        }

        protected override DbException Error(string message)
        {
            return new VerticaException(message);
        }
    }

    public class VerticaException : DbException
    {
        public VerticaException(string message) : base(message)
        {
        }
    }
}
