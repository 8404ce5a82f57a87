/*
 * A fake open connection for finder tests. The test registers answer tables under keys, and the
 * finder's commands run against it. Each executed query and its parameters are recorded in order
 * so the test can check what was asked.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// Answers each query with the table of the first key whose parts, split at '|', the query
    /// or its values hold, as a server would with the catalog rows the test gives.
    /// </summary>
    public class CatalogConnection : DbConnection
    {
        /// <summary>
        /// Searched in the order added, so a specific key must be added before any broader key that
        /// would match the same query.
        /// </summary>
        public readonly List<KeyValuePair<string, DataTable>> Answers = new List<KeyValuePair<string, DataTable>>();
        public readonly List<string> Queries = new List<string>();
        /// <summary>
        /// Holds each command's own parameter collection, not a copy, with one entry per executed
        /// query.
        /// </summary>
        public readonly List<DbParameterCollection> Parameters = new List<DbParameterCollection>();
        public void Answer(string key, DataTable table) => Answers.Add(new KeyValuePair<string, DataTable>(key, table));

        /// <summary>
        /// A table of catalog rows, its columns untyped.
        /// </summary>
        public static DataTable Table(string[] columns, params object[][] rows)
        {
            var table = new DataTable();
            foreach (var column in columns)
                table.Columns.Add(column, typeof(object));
            foreach (var row in rows)
                table.Rows.Add(row);
            return table;
        }
        public override string ConnectionString { get; set; }
        public override string Database => "shop";
        public override string DataSource => "";
        public override string ServerVersion => "14.0";
        /// <summary>
        /// Reports itself open, so callers that check State won't need Open, which does nothing.
        /// </summary>
        public override ConnectionState State => ConnectionState.Open;
        public override void ChangeDatabase(string databaseName) { }
        public override void Close() { }
        public override void Open() { }
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
        protected override DbCommand CreateDbCommand() => new Command { Connection = this };
        /// <summary>
        /// Code that asks the connection for its provider factory gets a data adapter that fills
        /// through this connection's commands.
        /// </summary>
        protected override DbProviderFactory DbProviderFactory => new Factory();

        class Factory : DbProviderFactory
        {
            public override DbDataAdapter CreateDataAdapter() => new Adapter();
        }

        class Adapter : DbDataAdapter { }

        class Command : DbCommand
        {
            /// <summary>
            /// A new SqlCommand's collection serves as a concrete parameter collection; it takes
            /// only SqlParameter, which is why CreateDbParameter makes those.
            /// </summary>
            readonly SqlParameterCollection parameters = new SqlCommand().Parameters;
            public override string CommandText { get; set; }
            public override int CommandTimeout { get; set; }
            public override CommandType CommandType { get; set; }
            public override bool DesignTimeVisible { get; set; }
            public override UpdateRowSource UpdatedRowSource { get; set; }
            protected override DbConnection DbConnection { get; set; }
            protected override DbParameterCollection DbParameterCollection => parameters;
            protected override DbTransaction DbTransaction { get; set; }
            public override void Cancel() { }
            public override void Prepare() { }
            public override int ExecuteNonQuery() => throw new NotSupportedException();
            public override object ExecuteScalar() => throw new NotSupportedException();
            protected override DbParameter CreateDbParameter() => new SqlParameter();

            protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
            {
                var connection = (CatalogConnection)DbConnection;
                connection.Queries.Add(CommandText);
                connection.Parameters.Add(parameters);
                // For example, "select ... where OWNER = ?" with parameters ALICE and ITEM_SEQ
                // becomes "select ... where OWNER = ?|ALICE|ITEM_SEQ". A key part can therefore
                // match the SQL or a parameter value.
                string text = CommandText + "|" + string.Join("|", parameters.Cast<DbParameter>().Select(p => p.Value));
                // Parts match as case-sensitive substrings; if no key matches, First throws
                // InvalidOperationException.
                return connection.Answers.First(a => a.Key.Split('|').All(text.Contains)).Value.CreateDataReader();
            }
        }
    }
}
