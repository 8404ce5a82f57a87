/*
 * Maps each server type name offered in the connection dialogs to a factory for its finder and to
 * the name of the .NET provider that finder uses. ProvidersList returns the name and provider
 * pairs. CreateMetadataFinder runs the stored factory, so every call returns a new finder
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SqlDynamite.Common
{
    /// <summary>
    /// The finder and the .NET provider of each server type that the connection dialogs offer,
    /// for the front ends that make a finder without the Gtk# dialog.
    /// </summary>
    public static class MetadataFinderHelper
    {
        /// <summary>
        /// Keys are matched case-sensitively, by the dictionary's default comparer. Some finder
        /// classes serve more than one key: SAP Anywhere and SAP IQ both get
        /// SybaseAnywhereMetadataFinder, Redis and Azure Redis Cache both get RedisMetadataFinder,
        /// and Interbase reuses the Firebird provider. The provider string is only reported through
        /// ProvidersList; nothing here loads it.
        /// </summary>
        private static readonly Dictionary<string, Tuple<Func<MetadataFinder>, string>> Finders = new Dictionary<string, Tuple<Func<MetadataFinder>, string>>
        {
            { "MSSQL", Tuple.Create<Func<MetadataFinder>, string>(() => new MsSqlMetadataFinder(), "System.Data.SqlClient") },
            { "SQL Analysis Services", Tuple.Create<Func<MetadataFinder>, string>(() => new SsasMetadataFinder(), "Microsoft.AnalysisServices.AdomdClient") },
            { "Oracle", Tuple.Create<Func<MetadataFinder>, string>(() => new OracleMetadataFinder(), "System.Data.OracleClient") },
            { "PostgreSQL", Tuple.Create<Func<MetadataFinder>, string>(() => new PostgreSqlMetadataFinder(), "Npgsql") },
            { "DB2", Tuple.Create<Func<MetadataFinder>, string>(() => new Db2MetadataFinder(), "IBM.Data.DB2") },
            { "SAP ASE", Tuple.Create<Func<MetadataFinder>, string>(() => new SybaseMetadataFinder(), "Sybase.Data.AseClient") },
            { "SAP Anywhere", Tuple.Create<Func<MetadataFinder>, string>(() => new SybaseAnywhereMetadataFinder(), "iAnywhere.Data.SQLAnywhere") },
            { "SAP IQ", Tuple.Create<Func<MetadataFinder>, string>(() => new SybaseAnywhereMetadataFinder(), "iAnywhere.Data.SQLAnywhere") },
            { "SAP UltraLite", Tuple.Create<Func<MetadataFinder>, string>(() => new UltraliteMetadataFinder(), "iAnywhere.Data.UltraLite") },
            { "SAP Advantage", Tuple.Create<Func<MetadataFinder>, string>(() => new SybaseAdvantageMetadataFinder(), "Advantage.Data.Provider") },
            { "SAP HANA", Tuple.Create<Func<MetadataFinder>, string>(() => new SapHanaMetadataFinder(), "Sap.Data.Hana") },
            { "MySQL", Tuple.Create<Func<MetadataFinder>, string>(() => new MySqlMetadataFinder(), "MySqlConnector") },
            { "Firebird", Tuple.Create<Func<MetadataFinder>, string>(() => new FirebirdMetadataFinder(), "FirebirdSql.Data.FirebirdClient") },
            { "Ingres", Tuple.Create<Func<MetadataFinder>, string>(() => new IngresMetadataFinder(), "Ingres.Client") },
            { "SQL Azure", Tuple.Create<Func<MetadataFinder>, string>(() => new SqlAzureMetadataFinder(), "System.Data.SqlClient") },
            { "Azure Redis Cache", Tuple.Create<Func<MetadataFinder>, string>(() => new RedisMetadataFinder(), "StackExchange.Redis") },
            { "SQLite", Tuple.Create<Func<MetadataFinder>, string>(() => new SqliteMetadataFinder(), "Mono.Data.Sqlite") },
            { "Informix", Tuple.Create<Func<MetadataFinder>, string>(() => new InformixMetadataFinder(), "IBM.Data.Informix") },
            { "Interbase", Tuple.Create<Func<MetadataFinder>, string>(() => new InterbaseMetadataFinder(), "FirebirdSql.Data.FirebirdClient") },
            { "Vertica", Tuple.Create<Func<MetadataFinder>, string>(() => new VerticaMetadataFinder(), "Vertica.Data.VerticaClient") },
            { "MongoDb", Tuple.Create<Func<MetadataFinder>, string>(() => new MongoDbMetadataFinder(), "MongoDB.Driver") },
            { "Redis", Tuple.Create<Func<MetadataFinder>, string>(() => new RedisMetadataFinder(), "StackExchange.Redis") },
            { "Cassandra", Tuple.Create<Func<MetadataFinder>, string>(() => new CassandraMetadataFinder(), "Cassandra") },
            { "Neo4j", Tuple.Create<Func<MetadataFinder>, string>(() => new Neo4jMetadataFinder(), "Neo4j.Driver.V1") },
            { "InfluxDb", Tuple.Create<Func<MetadataFinder>, string>(() => new InfluxDbMetadataFinder(), "Vibrant.InfluxDB.Client") }
        };

        /// <summary>
        /// Each server type with the provider its finder uses.
        /// </summary>
        public static IEnumerable<Tuple<string, string>> ProvidersList => Finders.Select(f => Tuple.Create(f.Key, f.Value.Item2));

        /// <summary>
        /// A new finder for a server type; an unknown type throws KeyNotFoundException.
        /// </summary>
        public static MetadataFinder CreateMetadataFinder(string serverType)
        {
            // Example: "Ingres" yields a fresh IngresMetadataFinder. "ingres", or any name not
            // listed, throws from the indexer before a finder is made.
            return Finders[serverType].Item1();
        }
    }
}
