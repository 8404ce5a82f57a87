// A plain stand-in for SAP's UltraLite .NET provider, which SqlDynamite's UltraliteMetadataFinder calls: only its
// connection. No UltraLite server, file engine or client can be had here and the stand-in reads
// no database: opening checks a database file that isn't there fails as the provider does; otherwise it says it can't.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Net.Sockets;

namespace iAnywhere.Data.UltraLite
{
    public class ULConnection : DbConnection
    {
        public ULConnection(string connectionString)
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
            if (fields.TryGetValue("DBF", out object file) && !File.Exists(file.ToString()))
                throw new ULException("Specified database file not found: " + file);
            throw new ULException("This stand-in of the UltraLite provider can't open a database.");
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

    public class ULException : DbException
    {
        public ULException(string message) : base(message)
        {
        }
    }
}
