// A plain stand-in for SAP's Advantage .NET data provider, which SqlDynamite's SybaseAdvantageMetadataFinder calls: only its
// connection. No Advantage server, file engine or client can be had here and the stand-in reads
// no database: opening checks a database file that isn't there fails as the provider does; otherwise it says it can't.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;

namespace Advantage.Data.Provider
{
    public class AdsConnection : DbConnection
    {
        public AdsConnection(string connectionString)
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
            if (fields.TryGetValue("Data Source", out object file) && !File.Exists(file.ToString()))
                throw new AdsException("Specified database file not found: " + file);
            throw new AdsException("This stand-in of the Advantage provider can't open a database.");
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

    public class AdsException : DbException
    {
        public AdsException(string message) : base(message)
        {
        }
    }
}
