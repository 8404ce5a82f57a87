/*
 * Checks how the Cassandra and Neo4j finders compose scripts and connection strings, with no
 * server. The Cassandra test feeds catalog tables it builds by hand. The Neo4j test feeds records
 * through the driver's result interfaces. Both end by expecting the connection attempt to fail.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Neo4j.Driver.V1;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// No Cassandra or Neo4j server runs here, and their drivers are stand-ins: the scripts are
    /// composed from rows and records the test builds, and connecting fails as no server answers.
    /// </summary>
    public class CassandraNeo4jTests
    {
        class Records : IStatementResult
        {
            readonly IEnumerable<IRecord> _records;
            /// <summary>
            /// The records are built once into a list, so the finder can enumerate the result more
            /// than once and see the same records.
            /// </summary>
            public Records(params string[] descriptions) => _records = descriptions.Select(d => (IRecord)new Record(d)).ToList();
            public IEnumerator<IRecord> GetEnumerator() => _records.GetEnumerator();
            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }

        class Record : IRecord
        {
            readonly string _description;
            public Record(string description) => _description = description;
            /// <summary>
            /// Only the "desc" key answers; any other key throws KeyNotFoundException, so the test
            /// fails if the finder reads another field.
            /// </summary>
            public object this[string key] => key == "desc" ? _description : throw new KeyNotFoundException(key);
        }

        [Fact]
        public void CassandraScriptsTablesTypesAndFunctions()
        {
            var finder = (CassandraMetadataFinder)ConfigWindow.CreateMetadataFinder("Cassandra");
            var columns = new DataTable();
            foreach (var name in new[] { "column_name", "type", "kind", "position" })
                columns.Columns.Add(name, typeof(object));
            // The expected script keeps this row order for the column list but builds the key by
            // position: partition keys id (0) then day (1) in their own parentheses, then the
            // clustering column at. The regular column total, at -1, stays out of the key.
            columns.Rows.Add("total", "decimal", "regular", -1);
            columns.Rows.Add("at", "timestamp", "clustering", 0);
            columns.Rows.Add("day", "date", "partition_key", 1);
            columns.Rows.Add("id", "uuid", "partition_key", 0);
            Assert.Equal("CREATE TABLE orders (\n\ttotal decimal,\n\tat timestamp,\n\tday date,\n\tid uuid,\n\tPRIMARY KEY ((id, day), at)\n);", finder.Compose("orders", columns, null, null));

            var type = new DataTable();
            type.Columns.Add("field_names", typeof(object));
            type.Columns.Add("field_types", typeof(object));
            // Each cell holds a whole array; the expected type lists city before street, not in
            // the arrays' order.
            type.Rows.Add(new[] { "street", "city" }, new[] { "text", "frozen<geo>" });
            Assert.Equal("CREATE TYPE address (\n\tcity frozen<geo>,\n\tstreet text\n);", finder.ComposeType("address", type));

            var function = new DataTable();
            foreach (var name in new[] { "argument_names", "argument_types", "return_type", "language", "body", "called_on_null_input" })
                function.Columns.Add(name, typeof(object));
            // called_on_null_input false is expected as RETURNS NULL ON NULL INPUT, and the body
            // goes between $$ quotes.
            function.Rows.Add(new[] { "a", "b" }, new[] { "int", "bigint" }, "bigint", "java", "return a + b;", false);
            Assert.Equal("CREATE FUNCTION add (a int, b bigint)\n\tRETURNS NULL ON NULL INPUT\n\tRETURNS bigint\n\tLANGUAGE java\n\tAS $$return a + b;$$;\n", finder.ComposeFunction("add", function.Rows[0]));

            var connectionString = finder.MakeConnectionString("", "127.0.0.1:1", "shop", "me", "secret", false, ConnectionType.NET);
            Assert.Equal("Contact Points=127.0.0.1;Port=1;Default Keyspace=shop;Username=me;Password=secret", connectionString);
            // The failure message is expected to name the host and port tried.
            Assert.Contains("All hosts tried for query failed (tried 127.0.0.1:1", Assert.Throws<Cassandra.NoHostAvailableException>(() => finder.EstablishConnection(connectionString, ConnectionType.NET, "shop")).Message);
        }

        [Fact]
        public void Neo4jScriptsALabelsConstraintsAndIndexes()
        {
            var finder = (Neo4jMetadataFinder)ConfigWindow.CreateMetadataFinder("Neo4j");
            // Only the Book label is kept. The Author constraint and the :Bookshelf(x) index are
            // left out, so a bare prefix match on ":Book" would fail. Each kept description gets
            // CREATE in front and a semicolon after, and they are joined by newlines.
            Assert.Equal("CREATE CONSTRAINT ON ( book:Book ) ASSERT book.isbn IS UNIQUE;\nCREATE INDEX ON :Book(title);",
                finder.ComposeSchema("Book", new Records("CONSTRAINT ON ( book:Book ) ASSERT book.isbn IS UNIQUE", "CONSTRAINT ON ( a:Author ) ASSERT a.id IS UNIQUE"), new Records("INDEX ON :Bookshelf(x)", "INDEX ON :Book(title)")));
            Assert.Equal("CREATE INDEX ON :Book(title);", finder.GetDefinition("INDEX ON :Book(title)", ObjectType.INDEX));

            var connectionString = finder.MakeConnectionString("", "127.0.0.1:1", "", "neo4j", "secret", false, ConnectionType.NET);
            Assert.Equal("Url=bolt://127.0.0.1:1;Database=;User=neo4j;Password=secret", connectionString);
            Assert.Throws<ServiceUnavailableException>(() => finder.EstablishConnection(connectionString, ConnectionType.NET, ""));
        }
    }
}
