// A plain stand-in for the Informix .NET provider, which SqlDynamite's InformixMetadataFinder calls: only its
// connection. No Informix server or client can be had here and the stand-in speaks no protocol:
// opening tries the server's port (Host and Service) and fails as the provider does when no
// server answers.
using System.Data.Common;
using Stubs;

namespace IBM.Data.Informix
{
    public class IfxConnection : StandInConnection
    {
        public IfxConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            DbConnectionStringBuilder fields = Fields;
            string host = fields.TryGetValue("Host", out object h) ? h.ToString() : "localhost";
            int port = fields.TryGetValue("Service", out object p) && int.TryParse(p.ToString(), out int number) ? number : 9088;
            CheckPort(host, port, "Informix server");
            throw Error("Unable to connect to Informix server " + host + ":" + port + ": this stand-in of the provider speaks no protocol.");
        }

        protected override DbException Error(string message)
        {
            return new IfxException(message);
        }
    }

    public class IfxException : DbException
    {
        public IfxException(string message) : base(message)
        {
        }
    }
}
