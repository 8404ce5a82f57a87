using System;
using System.IO;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// Runs against the Firebird server that .ci/run starts, on a database file the test makes;
    /// FIREBIRD_HOST, ISC_USER and ISC_PASSWORD point elsewhere.
    /// </summary>
    public class FirebirdTests
    {
        static string Env(string name, string fallback) => Environment.GetEnvironmentVariable(name) ?? fallback;

        static readonly string File1 = Path.Combine(Path.GetTempPath(), "dynamite-" + Guid.NewGuid() + ".fdb");

        static MetadataFinder Connect(string serverType, string password = null)
        {
            var finder = ConfigWindow.CreateMetadataFinder(serverType);
            var connectionString = finder.MakeConnectionString("", Env("FIREBIRD_HOST", "127.0.0.1") + ":3050", File1, Env("ISC_USER", "dynamite"), password ?? Env("ISC_PASSWORD", "dynamite"), false, ConnectionType.NET);
            if (!File.Exists(File1))
            {
                FbConnection.CreateDatabase(connectionString);
                using (var connection = new FbConnection(connectionString))
                {
                    var script = new FbScript(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "firebird.sql")));
                    script.Parse();
                    var batch = new FbBatchExecution(connection);
                    batch.AppendSqlStatements(script);
                    batch.Execute();
                }
            }
            finder.EstablishConnection(connectionString, ConnectionType.NET, File1);
            return finder;
        }

        static readonly Lazy<MetadataFinder> Finder = new Lazy<MetadataFinder>(() => Connect("Firebird"));

        static FSharpList<ObjectType> All => ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.PRIMARY_KEY, ObjectType.FOREIGN_KEY, ObjectType.INDEX, ObjectType.SEQUENCE, ObjectType.PROCEDURE, ObjectType.FUNCTION, ObjectType.VIEW, ObjectType.TRIGGER, ObjectType.TYPE });

        [Fact]
        public void NameSearchFindsEachKindAndShowsItsScript()
        {
            var finder = Finder.Value;
            var found = finder.FindByName("dyn_", All, false).Select(f => Tuple.Create(f.Item1, f.Item2)).ToList();
            foreach (var expected in new[]
            {
                Tuple.Create("DYN_CUSTOMER", ObjectType.TABLE), Tuple.Create("DYN_CUSTOMER_PK", ObjectType.PRIMARY_KEY),
                Tuple.Create("DYN_ORDER_CUSTOMER_FK", ObjectType.FOREIGN_KEY), Tuple.Create("DYN_ORDER_CHANGED_IX", ObjectType.INDEX),
                Tuple.Create("DYN_INVOICE_SEQ", ObjectType.SEQUENCE), Tuple.Create("DYN_BIG_ORDERS", ObjectType.VIEW),
                Tuple.Create("DYN_ADD_ORDER", ObjectType.PROCEDURE), Tuple.Create("DYN_ORDER_TOUCH", ObjectType.TRIGGER),
                Tuple.Create("DYN_EMAIL", ObjectType.TYPE)
            })
                Assert.Contains(expected, found);

            Assert.DoesNotContain(Tuple.Create("DYN_ORDER_CUSTOMER_FK", ObjectType.PRIMARY_KEY), found);
            Assert.Matches("^CREATE TABLE DYN_ORDER \\(\n\tID INTEGER  NOT NULL,\n\tCUSTOMER_ID INTEGER  NULL,\n\tAMOUNT NUMERIC \\(10, 2\\) NULL,\n\tCHANGED TIMESTAMP  NULL,\n\tTOTAL COMPUTED BY \\(amount \\* 2\\)," +
                           "\n\tCONSTRAINT INTEG_\\d+ PRIMARY KEY \\(ID\\),\n\tCONSTRAINT DYN_ORDER_CUSTOMER_FK FOREIGN KEY \\(CUSTOMER_ID\\) REFERENCES DYN_CUSTOMER \\(ID\\) ON UPDATE RESTRICT ON DELETE CASCADE," +
                           "\n\tCONSTRAINT INTEG_\\d+ check \\(amount >= 0\\)\n\\);$", finder.GetDefinition("DYN_ORDER", ObjectType.TABLE));
            Assert.Equal("ALTER TABLE DYN_CUSTOMER ADD CONSTRAINT DYN_CUSTOMER_PK PRIMARY KEY (ID);", finder.GetDefinition("DYN_CUSTOMER_PK", ObjectType.PRIMARY_KEY));
            Assert.Equal("ALTER TABLE DYN_ORDER ADD CONSTRAINT DYN_ORDER_CUSTOMER_FK FOREIGN KEY (CUSTOMER_ID) REFERENCES DYN_CUSTOMER (ID) ON UPDATE RESTRICT ON DELETE CASCADE;", finder.GetDefinition("DYN_ORDER_CUSTOMER_FK", ObjectType.FOREIGN_KEY));
            Assert.Equal("CREATE DESCENDING INDEX DYN_ORDER_CHANGED_IX ON DYN_ORDER (CHANGED, AMOUNT);", finder.GetDefinition("DYN_ORDER_CHANGED_IX", ObjectType.INDEX));
            Assert.Equal("CREATE DOMAIN DYN_EMAIL AS VARCHAR(80) default 'x@y' NOT NULL check (value containing '@');", finder.GetDefinition("DYN_EMAIL", ObjectType.TYPE));
            Assert.Equal("CREATE SEQUENCE DYN_INVOICE_SEQ START WITH 100 INCREMENT BY 1;", finder.GetDefinition("DYN_INVOICE_SEQ", ObjectType.SEQUENCE));
            Assert.Equal("CREATE OR ALTER VIEW DYN_BIG_ORDERS AS\nselect id, amount from dyn_order where amount > 1000;", finder.GetDefinition("DYN_BIG_ORDERS", ObjectType.VIEW));
            Assert.Equal("CREATE OR ALTER PROCEDURE DYN_ADD_ORDER (P_ID INTEGER, P_CUSTOMER INTEGER)\nRETURNS (P_COUNT INTEGER)\nAS\nbegin\n  insert into dyn_order (id, customer_id, amount) values (:p_id, :p_customer, 0);\n  select count(*) from dyn_order into :p_count;\nend;",
                finder.GetDefinition("DYN_ADD_ORDER", ObjectType.PROCEDURE));
            Assert.StartsWith("CREATE OR ALTER TRIGGER DYN_ORDER_TOUCH FOR DYN_ORDER ACTIVE BEFORE UPDATE POSITION 0\nas\nbegin\n  new.changed = current_timestamp;", finder.GetDefinition("DYN_ORDER_TOUCH", ObjectType.TRIGGER));
        }

        [Fact]
        public void BodyAndColumnSearchesFindWhatHoldsTheText()
        {
            var finder = Finder.Value;
            var kinds = ListModule.OfSeq(new[] { ObjectType.PROCEDURE, ObjectType.TABLE, ObjectType.VIEW });
            Assert.Equal(new[] { Tuple.Create("DYN_ADD_ORDER", ObjectType.PROCEDURE) }, finder.FindByBody("INSERT INTO DYN_ORDER", kinds, false).Select(f => Tuple.Create(f.Item1, f.Item2)));
            Assert.Contains("DYN_ORDER_TOUCH", finder.FindByBody("new.changed = ", All, true).Select(f => f.Item1));
            Assert.Empty(finder.FindByBody("'", All, false));

            var columns = finder.FindByColumn("customer_ID", false).Select(f => Tuple.Create(f.Item1, f.Item2)).ToList();
            Assert.Contains(Tuple.Create("DYN_ORDER", ObjectType.TABLE), columns);
            Assert.Contains(Tuple.Create("DYN_ORDER_CUSTOMER_FK", ObjectType.FOREIGN_KEY), columns);
            Assert.Empty(finder.FindByColumn("customer_ID", true));
            Assert.Empty(finder.FindByName("dyn", ListModule.OfSeq(new[] { ObjectType.JOB, ObjectType.SYNONYM }), false));
        }

        [Fact]
        public void CaseSensitiveNameAndBodySearchesKeepTheCase()
        {
            var finder = Finder.Value;
            Assert.Empty(finder.FindByName("dyn_email", All, true));
            Assert.DoesNotContain(Tuple.Create("DYN_ORDER_CUSTOMER_FK", ObjectType.PRIMARY_KEY), finder.FindByName("DYN_", All, true).Select(f => Tuple.Create(f.Item1, f.Item2)));
            Assert.Equal(new[] { Tuple.Create("DYN_EMAIL", ObjectType.TYPE) }, finder.FindByName("DYN_EMAIL", All, true).Select(f => Tuple.Create(f.Item1, f.Item2)));
            Assert.Empty(finder.FindByBody("INSERT INTO DYN_ORDER", All, true));
            Assert.Equal(new[] { "DYN_ADD_ORDER" }, finder.FindByBody("insert into dyn_order", All, true).Select(f => f.Item1));
        }

        [Fact]
        public void InterbaseFindsTheSameAndAWrongPasswordFails()
        {
            _ = Finder.Value; // makes the database
            var interbase = Connect("Interbase");
            Assert.Equal(new[] { Tuple.Create("DYN_INVOICE_SEQ", ObjectType.SEQUENCE) }, interbase.FindByName("invoice", All, false).Select(f => Tuple.Create(f.Item1, f.Item2)));
            var ex = Assert.ThrowsAny<Exception>(() => Connect("Firebird", "wrong"));
            Assert.Contains("password", ex.Message);
        }
    }
}
