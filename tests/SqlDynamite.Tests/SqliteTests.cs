/*
 * Creates a fresh SQLite file, builds a schema from the Data/sqlite.sql script, and checks name,
 * body and column searches plus the scripts for each object kind. All tests but the last share one
 * finder, which a Lazy builds the first time it is used, so the schema is created once per run
 * whatever order the tests run in. One test opens the same file a second time over ODBC. The last
 * test checks that a text file and a missing path both fail to connect.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// Runs on a database file that the test makes; an empty file is an empty SQLite database.
    /// </summary>
    public class SqliteTests
    {
        /// <summary>
        /// Opens a SQLite finder on the file. With the ODBC type, the driver name goes into the
        /// connection string; user, password and server are left empty.
        /// </summary>
        static MetadataFinder Connect(string file, ConnectionType type, string driver = "")
        {
            var finder = ConfigWindow.CreateMetadataFinder("SQLite");
            finder.EstablishConnection(finder.MakeConnectionString(driver, "", file, "", "", false, type), type, file);
            return finder;
        }

        /// <summary>
        /// A new GUID per run keeps this database apart from other runs that share the temp folder.
        /// </summary>
        static readonly string File1 = Path.Combine(Path.GetTempPath(), "dynamite-" + Guid.NewGuid() + ".sqlite");

        /// <summary>
        /// Lazy&lt;T&gt; in its default mode runs this factory only once even if tests call it in
        /// parallel, so the file is not written twice.
        /// </summary>
        static readonly Lazy<MetadataFinder> Finder = new Lazy<MetadataFinder>(() =>
        {
            // Writing zero bytes makes an empty file, which SQLite opens as an empty database.
            File.WriteAllBytes(File1, new byte[0]);
            var finder = Connect(File1, ConnectionType.NET);
            // The schema script is read from the Data folder under the test output directory.
            finder.CreateDataSet(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "sqlite.sql")));
            return finder;
        });

        static FSharpList<ObjectType> All => ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.PRIMARY_KEY, ObjectType.FOREIGN_KEY, ObjectType.INDEX, ObjectType.SEQUENCE, ObjectType.VIEW, ObjectType.TRIGGER });

        [Fact]
        public void NameSearchFindsEachKindAndShowsItsScript()
        {
            var finder = Finder.Value;
            // Every hit is expected in lowercase even though "DYN_" was searched, with kinds in
            // alphabetical order and names sorted within each kind. The table name dyn_order
            // stands for its foreign and primary keys.
            Assert.Equal(new[]
            {
                Tuple.Create("dyn_order", ObjectType.FOREIGN_KEY), Tuple.Create("dyn_order_changed_ix", ObjectType.INDEX),
                Tuple.Create("dyn_customer", ObjectType.PRIMARY_KEY), Tuple.Create("dyn_order", ObjectType.PRIMARY_KEY),
                Tuple.Create("dyn_customer", ObjectType.TABLE), Tuple.Create("dyn_order", ObjectType.TABLE),
                Tuple.Create("dyn_order_touch", ObjectType.TRIGGER), Tuple.Create("dyn_big_orders", ObjectType.VIEW)
            }, finder.FindByName("DYN_", All, false).Select(f => Tuple.Create(f.Item1, f.Item2)));
            Assert.Empty(finder.FindByName("DYN_", All, true));
            // Neither kind is expected to give any hit here, even with an empty search text.
            Assert.Empty(finder.FindByName("", ListModule.OfSeq(new[] { ObjectType.SEQUENCE, ObjectType.JOB }), false));

            Assert.Equal("CREATE TABLE dyn_customer (id integer primary key, email varchar(80) not null unique);", finder.GetDefinition("dyn_customer", ObjectType.TABLE));
            // Keys are looked up by their table name. A compound key lists its columns in order,
            // as in (id, line).
            Assert.Equal("PRIMARY KEY (id, line)", finder.GetDefinition("dyn_order", ObjectType.PRIMARY_KEY));
            Assert.Equal("FOREIGN KEY (customer_id) REFERENCES dyn_customer (id) ON UPDATE NO ACTION ON DELETE CASCADE", finder.GetDefinition("dyn_order", ObjectType.FOREIGN_KEY));
            Assert.Equal("CREATE INDEX dyn_order_changed_ix on dyn_order (changed);", finder.GetDefinition("dyn_order_changed_ix", ObjectType.INDEX));
            Assert.Equal("CREATE VIEW dyn_big_orders as select id, amount from dyn_order where amount > 1000;", finder.GetDefinition("dyn_big_orders", ObjectType.VIEW));
            Assert.StartsWith("CREATE TRIGGER dyn_order_touch after update on dyn_order begin", finder.GetDefinition("dyn_order_touch", ObjectType.TRIGGER));
        }

        [Fact]
        public void BodyAndColumnSearchesFindWhatHoldsTheText()
        {
            var finder = Finder.Value;
            // The body search finds the text inside the trigger, and only there.
            Assert.Equal(new[] { "dyn_order_touch" }, finder.FindByBody("CURRENT_TIMESTAMP", All, false).Select(f => f.Item1));
            Assert.Empty(finder.FindByBody("CURRENT_TIMESTAMP", All, true));
            // A lone "%" is expected to find nothing.
            Assert.Empty(finder.FindByBody("%", All, false));

            // "Customer" matches the column customer_id once as a table column and once as a
            // foreign key column.
            Assert.Equal(new[] { Tuple.Create("dyn_order", ObjectType.FOREIGN_KEY), Tuple.Create("dyn_order", ObjectType.TABLE) },
                finder.FindByColumn("Customer", false).Select(f => Tuple.Create(f.Item1, f.Item2)));
            // A case-sensitive "line" is expected to hit the primary key of dyn_order.
            Assert.Equal(new[] { "dyn_order" }, finder.FindByColumn("line", true).Where(f => f.Item2.IsPrimaryKey).Select(f => f.Item1));
        }

        [Fact]
        public void OdbcConnectionSearchesWithPositionalParameters()
        {
            _ = Finder.Value; // makes the schema
            // A second connection to the same file over the "SQLite3" ODBC driver, so the same
            // searches run through ODBC parameters.
            var finder = Connect(File1, ConnectionType.ODBC, "SQLite3");
            Assert.Equal(new[] { "dyn_big_orders" }, finder.FindByName("big", All, false).Select(f => f.Item1));
            Assert.Equal("PRIMARY KEY (id)", finder.GetDefinition("dyn_customer", ObjectType.PRIMARY_KEY));
        }

        [Fact]
        public void AFileThatIsNoDatabaseOrIsMissingFails()
        {
            var text = Path.GetTempFileName();
            // The text has to be long enough that SQLite reads it as a bad header and fails with
            // "not a database".
            File.WriteAllText(text, "not a database, but long enough to hold a header of a database file");
            Assert.Contains("not a database", Assert.ThrowsAny<Exception>(() => Connect(text, ConnectionType.NET)).Message);
            var missing = text + ".missing";
            Assert.ThrowsAny<Exception>(() => Connect(missing, ConnectionType.NET));
            // The failed connect must not leave a new file behind at the missing path.
            Assert.False(File.Exists(missing));
        }
    }
}
