/*
 * Integration tests against a live PostgreSQL server, run through the same finder methods as the
 * MySQL tests. Connect builds a .NET connection string from PG* environment variables with fixed
 * fallbacks. The lazy Finder connects once and runs Data/postgresql.sql, so most tests share one
 * connection and one loaded schema. The ODBC test reads Finder.Value first only to force that
 * setup, then opens its own connection. The class generator test turns a query's result table into
 * C# source.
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
    /// Runs against the PostgreSQL server that .ci/run starts; PGHOST, PGUSER, PGPASSWORD and
    /// PGDATABASE point elsewhere.
    /// </summary>
    public class PostgreSqlTests
    {
        static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        /// <summary>
        /// Unlike the MySQL helper, the host is passed without a port. A null password means
        /// PGPASSWORD is used.
        /// </summary>
        static MetadataFinder Connect(string password = null)
        {
            var finder = ConfigWindow.CreateMetadataFinder("PostgreSQL");
            var connectionString = finder.MakeConnectionString("", Env("PGHOST", "127.0.0.1"), Env("PGDATABASE", "dynamite_test"), Env("PGUSER", "dynamite"), password ?? Env("PGPASSWORD", "dynamite"), false, ConnectionType.NET);
            finder.EstablishConnection(connectionString, ConnectionType.NET, Env("PGDATABASE", "dynamite_test"));
            return finder;
        }

        /// <summary>
        /// The schema script runs once. A failure here is cached by Lazy and rethrown to every test
        /// that reads Value.
        /// </summary>
        static readonly Lazy<MetadataFinder> Finder = new Lazy<MetadataFinder>(() =>
        {
            var finder = Connect();
            finder.CreateDataSet(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "postgresql.sql")));
            return finder;
        });

        static FSharpList<ObjectType> All => ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.PRIMARY_KEY, ObjectType.FOREIGN_KEY, ObjectType.INDEX, ObjectType.SEQUENCE, ObjectType.PROCEDURE, ObjectType.FUNCTION, ObjectType.VIEW, ObjectType.TRIGGER, ObjectType.JOB });

        [Fact]
        public void NameSearchFindsEachKindAndShowsItsScript()
        {
            var finder = Finder.Value;
            // ToDictionary throws on a repeated name, so each name must come back under only one
            // kind. Here the primary key has its own name, dyn_customer_pk, and the trigger's
            // function dyn_touch is reported as a FUNCTION.
            var found = finder.FindByName("DYN_", All, false).ToDictionary(f => f.Item1, f => f.Item2);
            Assert.Equal(ObjectType.TABLE, found["dyn_customer"]);
            Assert.Equal(ObjectType.PRIMARY_KEY, found["dyn_customer_pk"]);
            Assert.Equal(ObjectType.FOREIGN_KEY, found["dyn_order_customer_fk"]);
            Assert.Equal(ObjectType.INDEX, found["dyn_customer_email_uq"]);
            Assert.Equal(ObjectType.SEQUENCE, found["dyn_invoice_seq"]);
            Assert.Equal(ObjectType.VIEW, found["dyn_big_orders"]);
            Assert.Equal(ObjectType.FUNCTION, found["dyn_touch"]);
            Assert.Equal(ObjectType.TRIGGER, found["dyn_order_touch"]);
            Assert.Equal("dynamite_test", finder.FindByName("dyn_customer", All, false).First().Item3);

            // The spacing in "character varying (80 )" is part of the expected output and is
            // checked exactly.
            Assert.Equal("CREATE TABLE dyn_customer (\n\tid integer NOT NULL,\n\temail character varying (80 ) NOT NULL,\n\tCONSTRAINT dyn_customer_pk PRIMARY KEY (id),\n\tCONSTRAINT dyn_customer_email_uq UNIQUE (email)\n)",
                finder.GetDefinition("dyn_customer", ObjectType.TABLE));
            Assert.Contains("FOREIGN KEY (customer_id) REFERENCES dyn_customer(id)", finder.GetDefinition("dyn_order_customer_fk", ObjectType.FOREIGN_KEY));
            Assert.Contains("PRIMARY KEY (id)", finder.GetDefinition("dyn_customer_pk", ObjectType.PRIMARY_KEY));
            Assert.StartsWith("CREATE UNIQUE INDEX dyn_customer_email_uq", finder.GetDefinition("dyn_customer_email_uq", ObjectType.INDEX));
            // The sequence script carries its start value of 100.
            Assert.Contains("START WITH 100", finder.GetDefinition("dyn_invoice_seq", ObjectType.SEQUENCE));
            Assert.StartsWith("CREATE OR REPLACE VIEW dyn_big_orders AS", finder.GetDefinition("dyn_big_orders", ObjectType.VIEW));
            Assert.Contains("new.changed := now()", finder.GetDefinition("dyn_touch", ObjectType.FUNCTION));
            Assert.StartsWith("CREATE TRIGGER dyn_order_touch BEFORE UPDATE ON", finder.GetDefinition("dyn_order_touch", ObjectType.TRIGGER));
        }

        [Fact]
        public void BodyAndColumnSearchesFindWhatHoldsTheText()
        {
            var finder = Finder.Value;
            // With case ignored, the upper-case text matches the lower-case "new.changed" in the
            // function body.
            var body = finder.FindByBody("NEW.CHANGED", All, false).Select(f => f.Item1).ToList();
            Assert.Contains("dyn_touch", body);
            // With true, case must match, and nothing is found.
            Assert.Empty(finder.FindByBody("NEW.CHANGED", All, true));
            // View queries are searched as bodies too, and the view is reported with its database
            // name.
            Assert.Contains(Tuple.Create("dyn_big_orders", ObjectType.VIEW, "dynamite_test"), finder.FindByBody("amount >", All, false));

            // Mixed-case text matches the column, and both the table and the foreign key that uses
            // the column are reported once each.
            var columns = finder.FindByColumn("customer_ID", false).ToDictionary(f => f.Item1, f => f.Item2);
            Assert.Equal(ObjectType.TABLE, columns["dyn_order"]);
            Assert.Equal(ObjectType.FOREIGN_KEY, columns["dyn_order_customer_fk"]);
            Assert.Empty(finder.FindByColumn("customer_ID", true));
        }

        [Fact]
        public void ASearchForKindsPostgreSqlLacksFindsNothing()
        {
            // Kinds that PostgreSQL lacks give empty name and body searches rather than errors.
            var kinds = ListModule.OfSeq(new[] { ObjectType.JOB, ObjectType.SYNONYM });
            Assert.Empty(Finder.Value.FindByName("dyn", kinds, false));
            Assert.Empty(Finder.Value.FindByBody("dyn", kinds, false));
        }

        [Fact]
        public void OdbcConnectionSearchesWithPositionalParameters()
        {
            _ = Finder.Value; // makes the schema
            var finder = ConfigWindow.CreateMetadataFinder("PostgreSQL");
            // ODBC connection through the "PostgreSQL Unicode" driver, which must be installed on
            // the machine.
            var connectionString = finder.MakeConnectionString("PostgreSQL Unicode", Env("PGHOST", "127.0.0.1"), Env("PGDATABASE", "dynamite_test"), Env("PGUSER", "dynamite"), Env("PGPASSWORD", "dynamite"), false, ConnectionType.ODBC);
            // The database name passed here is null, yet Item3 below is still "dynamite_test", so
            // the finder does not rely on this argument for it.
            finder.EstablishConnection(connectionString, ConnectionType.ODBC, null);
            Assert.Contains(Tuple.Create("dyn_invoice_seq", ObjectType.SEQUENCE, "dynamite_test"), finder.FindByName("INVOICE", All, false));
            Assert.Contains("dyn_order", finder.FindByColumn("amount", true).Select(f => f.Item1));
            Assert.Contains("dyn_big_orders", finder.FindByBody("amount >", All, false).Select(f => f.Item1));
            Assert.Contains("START WITH 100", finder.GetDefinition("dyn_invoice_seq", ObjectType.SEQUENCE));
        }

        [Fact]
        public void ClassGeneratorWritesAClassForAQuerysTable()
        {
            // Both tables are joined in one query, and the first table of the returned DataSet
            // supplies the columns.
            var table = Finder.Value.CreateDataSet("select c.id, c.email, o.amount, o.changed from dyn_customer c, dyn_order o").Tables[0];
            var code = SqlDynamite.Util.ClassGenerator.GenerateClass("C#", false, "Shop", "Sale", table, true);
            // The generated source uses "\n" line ends and tab indentation, and it opens with two
            // using lines and the given namespace and class.
            Assert.StartsWith("using System;\nusing System.Collections.Generic;\n\nnamespace Shop\n{\n\tpublic class Sale\n\t{\n", code);
            // Nullable value columns become nullable C# types such as int? and DateTime?, while
            // text stays string.
            foreach (var property in new[] { "int? id", "string email", "decimal? amount", "DateTime? changed" })
                Assert.Contains("\t\tpublic " + property + " { get; set; }\n", code);
        }

        [Fact]
        public void DatabaseListAndAWrongPassword()
        {
            Assert.Contains("dynamite_test", Finder.Value.GetDatabaseList("Databases"));
            var ex = Assert.ThrowsAny<Exception>(() => Connect("wrong"));
            // ThrowsAny allows any exception type, so only the server's message text is checked.
            Assert.Contains("password authentication failed", ex.Message);
        }
    }
}
