using System;
using System.Data;
using System.Data.Common;
using MongoDB.Bson;
using MongoDB.Driver;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Holds a MongoDB URL where MetadataFinder keeps its connection, for MongoDbMetadataFinder,
    /// whose members read the URL and its database from it. Open asks the server for a ping; the
    /// finder's members make their own clients. It runs no commands.
    /// </summary>
    public class MongoDbConnection : DbConnection
    {
        private ConnectionState _state = ConnectionState.Closed;

        public MongoDbConnection(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public override string ConnectionString { get; set; }

        public override string Database => new MongoUrl(ConnectionString).DatabaseName;

        public override string DataSource => new MongoUrl(ConnectionString).Server.ToString();

        public override string ServerVersion => "";

        public override ConnectionState State => _state;

        /// <summary>
        /// A server that doesn't answer within ten seconds throws the driver's TimeoutException.
        /// </summary>
        public override void Open()
        {
            MongoClientSettings settings = MongoClientSettings.FromConnectionString(ConnectionString);
            settings.ServerSelectionTimeout = TimeSpan.FromSeconds(10);
            new MongoClient(settings).GetDatabase(Database ?? "admin").RunCommand<BsonDocument>(new BsonDocument("ping", 1));
            _state = ConnectionState.Open;
        }

        public override void Close()
        {
            _state = ConnectionState.Closed;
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
}
