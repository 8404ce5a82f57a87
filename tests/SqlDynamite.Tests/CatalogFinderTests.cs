/*
 * Checks the DB2, Informix, Vertica and Ingres finders with no server. Methods that build text are
 * called directly and compared with expected SQL. Definition lookups run with the finder's
 * _connection replaced by a CatalogConnection. Those tests register answers before the call and
 * read back the recorded queries and parameters afterwards.
 */
using System;
using System.Data;
using System.Linq;
using App.Scripting;
using IBM.Data.Informix;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;
using static SqlDynamite.Tests.CatalogConnection;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// DB2, Informix, Vertica and Ingres: no server or client library is here. Their connection
    /// strings, search text and scripts run on tables shaped like the catalogs' rows, and
    /// connecting fails as their providers do.
    /// </summary>
    public class CatalogFinderTests
    {
        /// <summary>
        /// The finders take the object kinds as an F# list, built here in the order given.
        /// </summary>
        static FSharpList<ObjectType> Kinds(params ObjectType[] kinds) => ListModule.OfSeq(kinds);

        [Fact]
        public void Db2()
        {
            var finder = ConfigWindow.CreateMetadataFinder("DB2");
            // With the NET type the server keeps ":50001" in Server. With ODBC and no port,
            // Hostname is split out and Port=50000 filled in.
            Assert.Equal("Server=db.example:50001;Database=SAMPLE;UID=db2inst1;Password=pw", finder.MakeConnectionString("", "db.example:50001", "SAMPLE", "db2inst1", "pw", false, ConnectionType.NET));
            Assert.Equal("Driver={IBM DB2 ODBC DRIVER};Hostname=db.example;Port=50000;Protocol=TCPIP;Database=SAMPLE;Uid=db2inst1;Pwd=pw", finder.MakeConnectionString("IBM DB2 ODBC DRIVER", "db.example", "SAMPLE", "db2inst1", "pw", false, ConnectionType.ODBC));
            // JOB is asked for but gets no branch. With the last argument false the name goes
            // through lower(), and the pattern stays a ? parameter.
            Assert.Equal("select name, type from (select TRIM(TABSCHEMA) || '.' || TABNAME as name, 'TABLE' as type from SYSCAT.TABLES where TABSCHEMA not in (' ') and TYPE != 'V' union all " +
                         "select TRIM(OWNER) || '.' || VIEWNAME as name, 'VIEW' as type from SYSCAT.VIEWS where OWNER not in (' ')) as objects where lower(name) like ? order by 2, 1",
                finder.GenerateNameScript("item", Kinds(ObjectType.TABLE, ObjectType.JOB, ObjectType.VIEW), false));
            // Here the search text is inlined: its quote is doubled, it is wrapped in % wildcards
            // and, with the flag true, not lowered. Only TRIGGER yields a branch.
            Assert.Equal("select TRIM(OWNER) || '.' || TRIGNAME as name, 'TRIGGER' as type from SYSCAT.TRIGGERS where OWNER not in (' ') and TEXT like '%it''s%' order by 2, 1",
                finder.GetNameByTextColumns("it's", Kinds(ObjectType.TRIGGER, ObjectType.TABLE), true));
            var fields = Table(new[] { "column_name", "type_name", "length", "scale", "nullable" },
                new object[] { "ID", "INTEGER", 4, 0, "N" }, new object[] { "NAME", "VARCHAR", 40, 0, "Y" }, new object[] { "PRICE", "DECIMAL", 10, 2, "Y" });
            // VARCHAR is expected with its length, DECIMAL with length and scale, INTEGER with
            // neither. "N" gives NOT NULL, and the key row is appended as the last line.
            Assert.Equal("CREATE TABLE DB2INST1.ITEM (\n\tID INTEGER NOT NULL,\n\tNAME VARCHAR (40)NULL,\n\tPRICE DECIMAL (10, 2)NULL,\n\tCONSTRAINT PK_ITEM PRIMARY KEY (ID)\n)",
                finder.Compose("DB2INST1.ITEM", fields, Table(new[] { "key" }, new object[] { "CONSTRAINT PK_ITEM PRIMARY KEY (ID)" }), null));
            Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "127.0.0.1", "SAMPLE", "u", "p", false, ConnectionType.NET), ConnectionType.NET, "SAMPLE"));
        }

        [Fact]
        public void Db2ViewsTriggersAndSequencesAreLookedUpByTheOwnerTheirNamesCarry()
        {
            var finder = ConfigWindow.CreateMetadataFinder("DB2");
            var connection = new CatalogConnection();
            finder._connection = connection;
            // "SYSCAT" matches every catalog query here, so the view, trigger and sequence lookups
            // all get this one table.
            connection.Answer("SYSCAT", Table(new[] { "TEXT" }, new object[] { "create view app.v_items as select * from items" }));
            // The stored text comes back as is, though the owner inside it differs from ALICE.
            Assert.Equal("create view app.v_items as select * from items", finder.GetDefinition("ALICE.V_ITEMS", ObjectType.VIEW));
            finder.GetDefinition("ALICE.ITEMS_TOUCH", ObjectType.TRIGGER);
            finder.GetDefinition("ALICE.ITEM_SEQ", ObjectType.SEQUENCE);
            Assert.All(connection.Queries, query => Assert.Contains(" where OWNER = ? and ", query));
            // The third query, the sequence's, shows the name split at its dot into owner ALICE
            // and name ITEM_SEQ.
            Assert.Equal(new[] { "ALICE", "ITEM_SEQ" }, connection.Parameters[2].Cast<System.Data.Common.DbParameter>().Select(p => p.Value));
        }

        [Fact]
        public void InformixKeysIndexesAndSequencesFromTheCatalog()
        {
            var finder = ConfigWindow.CreateMetadataFinder("Informix");
            var connection = new CatalogConnection();
            finder._connection = connection;
            string[] indexColumns = new[] { "idxname", "tabid", "idxtype", "clustered", "tabname" }.Concat(Enumerable.Range(1, 16).Select(i => "part" + i)).ToArray();
            // Table id 100 names orders, any other customer; the parts given fill part1 onward and
            // the rest are 0.
            object[] Index(string name, int tabid, string type, string clustered, params int[] parts) =>
                new object[] { name, tabid, type, clustered, tabid == 100 ? "orders" : "customer" }.Concat(Enumerable.Range(0, 16).Select(i => (object)(i < parts.Length ? parts[i] : 0))).ToArray();
            string[] keyColumns = { "constrtype", "idxname", "tabname", "delrule", "ptabname", "pidxname" };
            // Index names carry a leading space here; the answer keys omit it and still match as
            // substrings.
            connection.Answer("sysconstraints|fk_orders_customer", Table(keyColumns, new object[] { "R", " r100_1", "orders", "C", "customer", " u101_1" }));
            connection.Answer("sysconstraints|pk_customer", Table(keyColumns, new object[] { "P", " u101_1", "customer", DBNull.Value, DBNull.Value, DBNull.Value }));
            connection.Answer("sysindexes|r100_1", Table(indexColumns, Index(" r100_1", 100, "D", " ", 2)));
            connection.Answer("sysindexes|u101_1", Table(indexColumns, Index(" u101_1", 101, "U", " ", 1)));
            connection.Answer("sysindexes|ix_orders_placed", Table(indexColumns, Index("ix_orders_placed", 100, "U", "C", 3, -2)));
            // Part 2 of r100_1 on table 100 gives customer_id, and part 1 of u101_1 on table 101
            // gives id. Together they yield FOREIGN KEY (customer_id) REFERENCES customer (id).
            connection.Answer("syscolumns|100", Table(new[] { "colno", "colname" }, new object[] { 1, "id" }, new object[] { 2, "customer_id" }, new object[] { 3, "placed" }));
            connection.Answer("syscolumns|101", Table(new[] { "colno", "colname" }, new object[] { 1, "id" }));
            connection.Answer("syssequences", Table(new[] { "inc_val", "start_val", "min_val", "max_val", "cycle" }, new object[] { 1, 100, 1, 999, "0" }));

            // Delete rule C is expected as ON DELETE CASCADE, with the constraint name after the
            // definition.
            Assert.Equal("ALTER TABLE orders ADD CONSTRAINT FOREIGN KEY (customer_id) REFERENCES customer (id) ON DELETE CASCADE CONSTRAINT fk_orders_customer;", finder.GetDefinition("fk_orders_customer", ObjectType.FOREIGN_KEY));
            Assert.Equal("ALTER TABLE customer ADD CONSTRAINT PRIMARY KEY (id) CONSTRAINT pk_customer;", finder.GetDefinition("pk_customer", ObjectType.PRIMARY_KEY));
            // idxtype U and clustered C give UNIQUE CLUSTER; parts 3 and -2 give placed, then
            // column 2 as customer_id DESC.
            Assert.Equal("CREATE UNIQUE CLUSTER INDEX ix_orders_placed ON orders (placed, customer_id DESC);", finder.GetDefinition("ix_orders_placed", ObjectType.INDEX));
            // Cycle "0" gives NOCYCLE.
            Assert.Equal("CREATE SEQUENCE order_seq INCREMENT BY 1 START WITH 100 MINVALUE 1 MAXVALUE 999 NOCYCLE;", finder.GetDefinition("order_seq", ObjectType.SEQUENCE));
        }

        [Fact]
        public void Informix()
        {
            var finder = (InformixMetadataFinder)ConfigWindow.CreateMetadataFinder("Informix");
            // The port becomes Service, and "ol_main/stores" splits at '/' into Server and
            // Database.
            var connectionString = finder.MakeConnectionString("", "db.example:9089", "ol_main/stores", "informix", "pw", false, ConnectionType.NET);
            Assert.Equal("Host=db.example;Server=ol_main;Service=9089;Protocol=onsoctcp;Database=stores;User ID=informix;Password=pw", connectionString);
            finder._connection = new IfxConnection(connectionString);
            var databases = Table(new[] { "name" }, new object[] { "stores" }, new object[] { "sales " });
            // Names are expected trimmed ("sales " to sales) and prefixed with ol_main, which only
            // the connection string set above carries.
            Assert.Equal(new[] { "ol_main/stores", "ol_main/sales" }, new InformixQueryBuilders.DatabaseNameCollector { @this = finder, Databases = databases }.Invoke(2, FSharpList<string>.Empty));
            Assert.Equal("select distinct name, type from (select procname as name, 'PROCEDURE' as type from sysprocedures union all SELECT a.tabname, 'VIEW' as type FROM sysdepend c, systables a, systables b, sysviews d " +
                         "WHERE a.tabtype ='V' AND btabid=a.tabid AND dtabid=b.tabid and b.tabid=d.tabid) as objects (name, type) where name like ? order by 2, 1",
                finder.GenerateNameScript("ord", Kinds(ObjectType.PROCEDURE, ObjectType.VIEW), true));
            // Nullable 0 gives NOT NULL and 1 gives NULL; the type codes come out as the names in
            // the expected script.
            var fields = Table(new[] { "column_name", "type_name", "length", "nullable" }, new object[] { "id", "262", 4, 0 }, new object[] { "name", "13", 40, 1 }, new object[] { "born", "7", 4, 1 });
            Assert.Equal("CREATE TABLE items (\n\tid serial NOT NULL,\n\tname varchar (40 ) NULL,\n\tborn date NULL\n);", finder.Compose("items", fields, null, null));
            Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "127.0.0.1:1", "ol/stores", "u", "p", false, ConnectionType.NET), ConnectionType.NET, "ol/stores"));
        }

        [Fact]
        public void Vertica()
        {
            var finder = ConfigWindow.CreateMetadataFinder("Vertica");
            // With the NET type and no port, Port=5433 is filled in; for ODBC the ":5434" suffix
            // becomes Port.
            Assert.Equal("Host=db.example;Port=5433;Database=vmart;User=dbadmin;Password=pw", finder.MakeConnectionString("", "db.example", "vmart", "dbadmin", "pw", false, ConnectionType.NET));
            Assert.Equal("Driver={Vertica};Servername=db.example;Port=5434;Database=vmart;Uid=dbadmin;Pwd=pw", finder.MakeConnectionString("Vertica", "db.example:5434", "vmart", "dbadmin", "pw", false, ConnectionType.ODBC));
            // Asking only for tables yields a query that returns no rows.
            Assert.Equal("select null as name, null as type where false", finder.GetNameByTextColumns("x", Kinds(ObjectType.TABLE), false));
            // With the flag false, SUM( is lowered to sum( inside the LIKE pattern.
            Assert.Equal("select TABLE_SCHEMA || '.' || TABLE_NAME, 'VIEW' as type from V_CATALOG.VIEWS where lower(VIEW_DEFINITION) like '%sum(%' order by 2, 1", finder.GetNameByTextColumns("SUM(", Kinds(ObjectType.VIEW), false));
            var fields = Table(new[] { "column_name", "type_name", "length", "precision", "scale", "nullable", "COLUMN_DEFAULT", "IS_IDENTITY" },
                new object[] { "id", "int", 8, DBNull.Value, DBNull.Value, false, DBNull.Value, true },
                new object[] { "name", "varchar(80)", 80, DBNull.Value, DBNull.Value, true, "'x'", false });
            // type_name already carries its length and is used as is. IS_IDENTITY true adds
            // IDENTITY, and a COLUMN_DEFAULT adds DEFAULT with its text.
            Assert.Equal("CREATE TABLE public.items (\n\tid int NOT NULL IDENTITY,\n\tname varchar(80) NULL DEFAULT 'x',\n\tCONSTRAINT C_PRIMARY PRIMARY KEY (id)\n);",
                finder.Compose("public.items", fields, Table(new[] { "key" }, new object[] { "CONSTRAINT C_PRIMARY PRIMARY KEY (id)" }), null));
            Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "127.0.0.1:1", "vmart", "u", "p", false, ConnectionType.NET), ConnectionType.NET, "vmart"));
        }

        [Fact]
        public void VerticaTypeIsWrittenWithItsCreationParameters()
        {
            var finder = ConfigWindow.CreateMetadataFinder("Vertica");
            var connection = new CatalogConnection();
            finder._connection = connection;
            connection.Answer("V_CATALOG.TYPES|Numeric", Table(new[] { "type" }, new object[] { "Numeric(precision,scale)" }));
            Assert.Equal("Numeric(precision,scale)", finder.GetDefinition("Numeric", ObjectType.TYPE));
            // Single also checks that exactly one query was made.
            Assert.Contains("from V_CATALOG.TYPES where type_name = ?", connection.Queries.Single());
        }

        [Fact]
        public void Ingres()
        {
            var finder = ConfigWindow.CreateMetadataFinder("Ingres");
            // With no port given, Port=II7 is expected.
            Assert.Equal("Host=db.example;Port=II7;Database=demodb;User ID=ingres;Password=pw", finder.MakeConnectionString("", "db.example", "demodb", "ingres", "pw", false, ConnectionType.NET));
            Assert.Equal("select distinct name, type from (select trim(procedure_name) as name, 'PROCEDURE' as type, text_segment as body from iiprocedures where system_use = 'U') as objects where lower(body) like ? order by 2, 1",
                finder.GetNameByTextColumns("x", Kinds(ObjectType.PROCEDURE, ObjectType.TABLE), false));
            var fields = Table(new[] { "column_name", "column_datatype", "column_length", "column_scale", "column_nulls" },
                new object[] { "id", "INTEGER", 4, 0, "N" }, new object[] { "name", "VARCHAR", 40, 0, "Y" }, new object[] { "price", "DECIMAL", 10, 2, "Y" });
            // Two segments of one constraint are joined into PRIMARY KEY(id), with the trailing
            // space dropped.
            var keys = Table(new[] { "constraint_name", "text_segment" }, new object[] { "pk_items", "PRIMARY KEY(" }, new object[] { "pk_items", "id) " });
            // Unlike DB2, a nullable "Y" column is expected with no NULL word.
            Assert.Equal("CREATE TABLE items (\n\tid INTEGER NOT NULL,\n\tname VARCHAR(40),\n\tprice DECIMAL(10, 2),\n\tCONSTRAINT pk_items PRIMARY KEY(id)\n);", finder.Compose("items", fields, keys, null));
            Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "127.0.0.1:1", "demodb", "u", "p", false, ConnectionType.NET), ConnectionType.NET, "demodb"));
        }
    }
}
