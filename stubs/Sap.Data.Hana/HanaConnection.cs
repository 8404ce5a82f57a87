// A plain stand-in for SAP's HANA .NET provider, which SqlDynamite's SapHanaMetadataFinder calls: only its
// connection. No HANA server, file engine or client can be had here and the stand-in reads
// no database: opening checks a file that isn't there, or the server's port (Server), and fails as the provider does when neither answers; otherwise it says it can't.
using System.Data.Common;
using Stubs;

namespace Sap.Data.Hana
{
    public class HanaConnection : StandInConnection
    {
        public HanaConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            CheckServer("Server", 30015, "the HANA server");
            throw Error("This stand-in of the HANA provider can't open a database.");
        }

        protected override DbException Error(string message)
        {
            return new HanaException(message);
        }
    }

    public class HanaException : DbException
    {
        public HanaException(string message) : base(message)
        {
        }
    }
}
