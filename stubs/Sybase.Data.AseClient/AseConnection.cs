// A plain stand-in for SAP's ASE ADO.NET provider, which SqlDynamite's SybaseMetadataFinder calls: only its
// connection. No ASE server, file engine or client can be had here and the stand-in reads
// no database: opening checks a file that isn't there, or the server's port (Data Source), and fails as the provider does when neither answers; otherwise it says it can't.
using System.Data.Common;
using Stubs;

namespace Sybase.Data.AseClient
{
    public class AseConnection : StandInConnection
    {
        public AseConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            CheckServer("Data Source", 5000, "the ASE server");
            throw Error("This stand-in of the ASE provider can't open a database.");
        }

        protected override DbException Error(string message)
        {
            return new AseException(message);
        }
    }

    public class AseException : DbException
    {
        public AseException(string message) : base(message)
        {
        }
    }
}
