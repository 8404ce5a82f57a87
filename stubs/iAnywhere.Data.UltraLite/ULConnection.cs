// A plain stand-in for SAP's UltraLite .NET provider, which SqlDynamite's UltraliteMetadataFinder calls: only its
// connection. No UltraLite server, file engine or client can be had here and the stand-in reads
// no database: opening checks a database file that isn't there fails as the provider does; otherwise it says it can't.
using System.Data.Common;
using Stubs;

namespace iAnywhere.Data.UltraLite
{
    public class ULConnection : StandInConnection
    {
        public ULConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            CheckFile("DBF");
            throw Error("This stand-in of the UltraLite provider can't open a database.");
        }

        protected override DbException Error(string message)
        {
            return new ULException(message);
        }
    }

    public class ULException : DbException
    {
        public ULException(string message) : base(message)
        {
        }
    }
}
