using System;
using System.Data;
using System.Data.Common;
using System.Linq;
using App.DataAccess;
using DatabaseScripting;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Vibrant.InfluxDB.Client;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the measurements of an InfluxDB 1.x database through its HTTP API and shows a
    /// measurement's series keys. A measurement is listed as a TABLE; InfluxDB has no bodies or
    /// columns to search, so those searches find nothing.
    /// </summary>
    [Serializable]
    public class InfluxDbMetadataFinder : MetadataFinder
    {
        [NonSerialized]
        private InfluxClient _client;

        private string _database;

        private static FSharpAsyncBuilder Builder => ExtraTopLevelOperators.DefaultAsyncBuilder;

        private static T Run<T>(FSharpFunc<Unit, FSharpAsync<T>> operation)
        {
            return FSharpAsync.RunSynchronously(Builder.Delay(operation), FSharpOption<int>.None, FSharpOption<System.Threading.CancellationToken>.None);
        }

        /// <summary>
        /// The server's URL (port 8086 unless the Server field names one), the database, the user
        /// and the password.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            string url = (server ?? "").Contains("://") ? server : "http://" + server + ((server ?? "").Contains(":") ? "" : ":8086");
            return new DbConnectionStringBuilder { { "Url", url }, { "Database", database ?? "" }, { "User", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            var fields = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // The builder leaves out the fields that are empty.
            string Field(string key) => fields.TryGetValue(key, out object value) ? value.ToString() : "";
            _client = new InfluxClient(new Uri(Field("Url")), Field("User"), Field("Password"));
            _database = Field("Database");
            // A server that doesn't answer throws here.
            Run(new InfluxPingFlow.PingOperation(_client, Builder));
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            InfluxResult<Vibrant.InfluxDB.Client.Rows.DatabaseRow> databases = Run(new InfluxQueries.ShowDatabasesAsyncFunc(_client, Builder));
            return SeqModule.ToList(new InfluxQueries.DatabaseNameSequence(databases, null, 0, null));
        }

        /// <summary>
        /// The measurements whose name holds search: the part of each series key before its first
        /// unescaped comma.
        /// </summary>
        public override FSharpList<Tuple<string, ObjectType, string>> FindByName(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            if (!types.Contains(ObjectType.TABLE))
                return FSharpList<Tuple<string, ObjectType, string>>.Empty;
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var measurements = Run(new InfluxQueries.ShowSeriesAsyncFunc(null, _database, _client, Builder)).Series
                .SelectMany(s => s.Rows).Select(r => System.Text.RegularExpressions.Regex.Match(r.Key, @"^(\\.|[^,])*").Value.Replace("\\", ""))
                .Distinct().Where(m => m.IndexOf(search, comparison) >= 0).OrderBy(m => m, StringComparer.Ordinal);
            return ListModule.OfSeq(measurements.Select(m => Tuple.Create(m, String2ObjectType("TABLE"), _database)));
        }

        /// <summary>
        /// The series keys of the measurement tablename, one a line.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            InfluxResult<Vibrant.InfluxDB.Client.Rows.ShowSeriesRow> series = Run(new InfluxQueries.ShowSeriesAsyncFunc(tablename, _database, _client, Builder));
            return string.Concat(new InfluxQueries.SeriesKeySequence(series, null, 0, null));
        }
    }
}
