// A plain stand-in for SAP's Advantage .NET data provider, which SqlDynamite's SybaseAdvantageMetadataFinder calls: only its
// connection. No Advantage server, file engine or client can be had here and the stand-in reads
// no database: opening checks a database file that isn't there fails as the provider does; otherwise it says it can't.
using System.Data.Common;
using Stubs;

namespace Advantage.Data.Provider
{
    public class AdsConnection : StandInConnection
    {
        public AdsConnection(string connectionString) : base(connectionString)
        {
        }

        public override void Open()
        {
            CheckFile("Data Source");
            throw Error("This stand-in of the Advantage provider can't open a database.");
        }

        protected override DbException Error(string message)
        {
            return new AdsException(message);
        }
    }

    public class AdsException : DbException
    {
        public AdsException(string message) : base(message)
        {
        }
    }
}
