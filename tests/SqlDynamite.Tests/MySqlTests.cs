/*
 * Integration tests that connect a MySQL metadata finder to a live server, load a schema script
 * once, and check the name, body and column searches and the scripts that GetDefinition rebuilds.
 * Connect builds a connection string from environment variables with fixed fallbacks and opens it.
 * The lazy Finder connects once through the .NET provider and runs Data/mysql.sql, so every test
 * that reads Finder.Value shares one connection and one loaded schema. The ODBC and wrong-password
 * tests open their own finders, and the ODBC test reads Finder.Value first so the schema exists
 * before it searches.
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
    /// Runs against the MariaDB server that .ci/run starts; MYSQL_HOST, MYSQL_USER, MYSQL_PWD and
    /// MYSQL_DATABASE point elsewhere.
    /// </summary>
    public class MySqlTests
    {
        /// <summary>
        /// Uses the variable whenever it is set; only an unset variable falls back to the default.
        /// </summary>
        static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        /// <summary>
        /// The driver name is empty for the .NET provider. A null password means MYSQL_PWD is used,
        /// and any non-null value, such as "wrong", replaces it. Port 3306 is appended here, so
        /// MYSQL_HOST must hold a bare host name.
        /// </summary>
        static MetadataFinder Connect(ConnectionType type, string driver = "", string password = null)
        {
            var finder = ConfigWindow.CreateMetadataFinder("MySQL");
            var connectionString = finder.MakeConnectionString(driver, Env("MYSQL_HOST", "127.0.0.1") + ":3306", Env("MYSQL_DATABASE", "dynamite_test"), Env("MYSQL_USER", "dynamite"), password ?? Env("MYSQL_PWD", "dynamite"), false, type);
            // The database name is passed again alongside the connection string, and the returned
            // finder is already connected.
            finder.EstablishConnection(connectionString, type, Env("MYSQL_DATABASE", "dynamite_test"));
            return finder;
        }

        /// <summary>
        /// The factory runs at most once, whichever test reads Value first. If the connection or
        /// the script throws, Lazy keeps that exception and every later Value rethrows it, so all
        /// tests that use Finder fail together.
        /// </summary>
        static readonly Lazy<MetadataFinder> Finder = new Lazy<MetadataFinder>(() =>
        {
            var finder = Connect(ConnectionType.NET);
            // The script is read from a Data folder beside the test assembly, so it must be copied
            // to the output directory. CreateDataSet is called here only to execute it, and its
            // result is ignored.
            finder.CreateDataSet(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "mysql.sql")));
            return finder;
        });

        /// <summary>
        /// These are the ten kinds passed to the broad searches, built as an F# list because the
        /// finder's search methods take FSharpList.
        /// </summary>
        static FSharpList<ObjectType> All => ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.PRIMARY_KEY, ObjectType.FOREIGN_KEY, ObjectType.INDEX, ObjectType.SEQUENCE, ObjectType.PROCEDURE, ObjectType.FUNCTION, ObjectType.VIEW, ObjectType.TRIGGER, ObjectType.JOB });

        [Fact]
        public void NameSearchFindsEachKindAndShowsItsScript()
        {
            var finder = Finder.Value;
            // The upper-case "DYN_" finds lower-case names, so false here means case is ignored.
            // Results are cut to name and kind so that Assert.Contains compares the tuples by
            // value.
            var found = finder.FindByName("DYN_", All, false).Select(f => Tuple.Create(f.Item1, f.Item2)).ToList();
            foreach (var expected in new[]
            {
                Tuple.Create("dyn_customer", ObjectType.TABLE), Tuple.Create("dyn_customer", ObjectType.PRIMARY_KEY),
                Tuple.Create("dyn_order_customer_fk", ObjectType.FOREIGN_KEY), Tuple.Create("dyn_order_changed_ix", ObjectType.INDEX),
                Tuple.Create("dyn_big_orders", ObjectType.VIEW), Tuple.Create("dyn_add_order", ObjectType.PROCEDURE),
                Tuple.Create("dyn_tax", ObjectType.FUNCTION), Tuple.Create("dyn_order_touch", ObjectType.TRIGGER)
            })
                Assert.Contains(expected, found);
            // A view must be reported only as a VIEW and must not also appear as a TABLE.
            Assert.DoesNotContain(Tuple.Create("dyn_big_orders", ObjectType.TABLE), found);
            // Item3 of each result carries the database name.
            Assert.Equal("dynamite_test", finder.FindByName("dyn_customer", All, false).First().Item3);

            // The table script lists the columns, then the primary key, the foreign key with its
            // delete and update rules, and the check constraint. Each is on its own tab-indented
            // line, and the script has no closing semicolon.
            Assert.Equal("CREATE TABLE dyn_order (\n\tid int(11) NOT NULL,\n\tcustomer_id int(11),\n\tamount decimal(10,2),\n\tchanged datetime,\n\tPRIMARY KEY (id),\n\t" +
                         "CONSTRAINT dyn_order_customer_fk FOREIGN KEY (customer_id) REFERENCES dyn_customer (id) ON DELETE CASCADE ON UPDATE RESTRICT,\n\tCONSTRAINT dyn_order_amount_ck CHECK (`amount` >= 0)\n)",
                finder.GetDefinition("dyn_order", ObjectType.TABLE));
            // Only a fragment is compared, and it shows AUTO_INCREMENT and the unique constraint
            // written as a CONSTRAINT line.
            Assert.Contains("id int(11) NOT NULL AUTO_INCREMENT,\n\temail varchar(80) NOT NULL,\n\tPRIMARY KEY (id),\n\tCONSTRAINT dyn_customer_email_uq UNIQUE (email)", finder.GetDefinition("dyn_customer", ObjectType.TABLE));
            // The primary key is found and looked up under its table's name, dyn_customer, as the
            // expected search result above shows.
            Assert.Equal("ALTER TABLE dyn_customer ADD PRIMARY KEY (id);", finder.GetDefinition("dyn_customer", ObjectType.PRIMARY_KEY));
            Assert.Equal("ALTER TABLE dyn_order ADD CONSTRAINT dyn_order_customer_fk FOREIGN KEY (customer_id) REFERENCES dyn_customer (id) ON DELETE CASCADE ON UPDATE RESTRICT;", finder.GetDefinition("dyn_order_customer_fk", ObjectType.FOREIGN_KEY));
            Assert.Equal("CREATE INDEX dyn_order_changed_ix ON dyn_order (changed, amount);", finder.GetDefinition("dyn_order_changed_ix", ObjectType.INDEX));
            // The unique constraint that appears inside the table script is also found as an INDEX
            // and has its own CREATE UNIQUE INDEX script.
            Assert.Equal("CREATE UNIQUE INDEX dyn_customer_email_uq ON dyn_customer (email);", finder.GetDefinition("dyn_customer_email_uq", ObjectType.INDEX));
            Assert.StartsWith("CREATE VIEW dyn_big_orders AS\nselect", finder.GetDefinition("dyn_big_orders", ObjectType.VIEW));
            Assert.StartsWith("CREATE PROCEDURE dyn_add_order(IN p_id int(11), IN p_customer int(11))\nbegin insert into dyn_order", finder.GetDefinition("dyn_add_order", ObjectType.PROCEDURE));
            Assert.Equal("CREATE FUNCTION dyn_tax(p_amount decimal(10,2)) RETURNS decimal(10,2)\nreturn p_amount * 0.2;\n", finder.GetDefinition("dyn_tax", ObjectType.FUNCTION));
            Assert.Equal("CREATE TRIGGER dyn_order_touch BEFORE UPDATE ON dyn_order FOR EACH ROW\nset new.changed = now();\n", finder.GetDefinition("dyn_order_touch", ObjectType.TRIGGER));
        }

        [Fact]
        public void BodyAndColumnSearchesFindWhatHoldsTheText()
        {
            var finder = Finder.Value;
            var kinds = ListModule.OfSeq(new[] { ObjectType.PROCEDURE, ObjectType.TRIGGER });
            // With case ignored, the upper-case text matches the procedure body, and the result is
            // exactly one tuple of name, kind and database.
            Assert.Equal(new[] { Tuple.Create("dyn_add_order", ObjectType.PROCEDURE, "dynamite_test") }, finder.FindByBody("INSERT INTO dyn_order", kinds, false));
            // With true, case must match, so the same upper-case text finds nothing.
            Assert.Empty(finder.FindByBody("INSERT INTO dyn_order", kinds, true));
            Assert.Contains("dyn_order_touch", finder.FindByBody("new.changed", All, true).Select(f => f.Item1));
            // A lone single quote in the search text must give an empty result rather than an
            // error.
            Assert.Empty(finder.FindByBody("'", All, false));

            // Mixed-case text matches the lower-case column. The column search reports both the
            // table that holds the column and the foreign key built on it.
            var columns = finder.FindByColumn("CUSTOMER_id", false).Select(f => Tuple.Create(f.Item1, f.Item2)).ToList();
            Assert.Contains(Tuple.Create("dyn_order", ObjectType.TABLE), columns);
            Assert.Contains(Tuple.Create("dyn_order_customer_fk", ObjectType.FOREIGN_KEY), columns);
            Assert.Empty(finder.FindByColumn("CUSTOMER_id", true));
            // MySQL has no objects of these two kinds here, so the search returns nothing rather
            // than failing.
            Assert.Empty(finder.FindByName("dyn", ListModule.OfSeq(new[] { ObjectType.JOB, ObjectType.SYNONYM }), false));
        }

        [Fact]
        public void OdbcConnectionSearchesWithPositionalParameters()
        {
            _ = Finder.Value; // makes the schema
            // This opens a second connection through ODBC, which needs the "MariaDB Unicode"
            // driver installed on the machine.
            var finder = Connect(ConnectionType.ODBC, "MariaDB Unicode");
            // "TAX" matches in the middle of dyn_tax, so the name search looks for a substring.
            Assert.Contains(Tuple.Create("dyn_tax", ObjectType.FUNCTION, "dynamite_test"), finder.FindByName("TAX", All, false));
            Assert.Contains("dyn_customer", finder.FindByColumn("email", true).Select(f => f.Item1));
            Assert.Equal("ALTER TABLE dyn_customer ADD PRIMARY KEY (id);", finder.GetDefinition("dyn_customer", ObjectType.PRIMARY_KEY));
        }

        [Fact]
        public void DatabaseListAndAWrongPassword()
        {
            Assert.Contains("dynamite_test", Finder.Value.GetDatabaseList("Databases"));
            // ThrowsAny accepts any exception type, so only the server's "Access denied" text in
            // the message is checked.
            var ex = Assert.ThrowsAny<Exception>(() => Connect(ConnectionType.NET, password: "wrong"));
            Assert.Contains("Access denied", ex.Message);
        }
    }
}
