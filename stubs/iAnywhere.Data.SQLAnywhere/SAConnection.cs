// A plain stand-in for SAP's SQL Anywhere .NET provider, which SqlDynamite's SybaseAnywhereMetadataFinder calls: only its
// connection. No SQL Anywhere server, file engine or client can be had here and the stand-in reads
// no database: opening checks a file that isn't there, or the server's port (Host), and fails as the provider does when neither answers; otherwise it says it can't.
using System.Data.Common;
using Stubs;

namespace iAnywhere.Data.SQLAnywhere
{
    public class SAConnection : StandInConnection
    {
        public SAConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            CheckFile("DatabaseFile");
            CheckServer("Host", 2638, "the SQL Anywhere server");
            throw Error("This stand-in of the SQL Anywhere provider can't open a database.");
        }

        protected override DbException Error(string message)
        {
            return new SAException(message);
        }
    }

    public class SAException : DbException
    {
        public SAException(string message) : base(message)
        {
        }
    }
}
