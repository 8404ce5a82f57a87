/*
 * Checks the finders for the "SAP Anywhere", "SAP IQ", "SAP UltraLite", "SAP Advantage", "SAP ASE"
 * and "SAP HANA" keys against fixed expected strings. Each test builds a finder through
 * ConfigWindow.CreateMetadataFinder and compares connection strings, name and body search scripts,
 * and the CREATE scripts that Compose writes from hand-built column tables. Tests that call
 * GetDefinition first put a CatalogConnection into the finder's _connection and register answer
 * tables with it, so the finder reads those rows instead of a server. Connection attempts go to a
 * missing file or an unreachable address, and the tests only require that they throw.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;
using static SqlDynamite.Tests.CatalogConnection;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// SAP's servers and providers are not here: the connection strings, search text and scripts
    /// run on tables shaped like the catalogs' rows, and connecting fails as no server or file
    /// answers.
    /// </summary>
    public class SapTests
    {
        /// <summary>
        /// Turns the listed kinds into the F# list that GenerateNameScript and GetNameByTextColumns
        /// take, keeping their order.
        /// </summary>
        static FSharpList<ObjectType> Kinds(params ObjectType[] kinds) => ListModule.OfSeq(kinds);

        /// <summary>
        /// A database path that is not expected to exist, so that EstablishConnection has to fail
        /// on the missing file.
        /// </summary>
        static string Missing => "/nonexistent/dynamite.db";

        [Fact]
        public void AnywhereAndIq()
        {
            // The "SAP Anywhere" and "SAP IQ" keys are both expected to give a
            // SybaseAnywhereMetadataFinder, so the assertions below cover both.
            var finder = ConfigWindow.CreateMetadataFinder("SAP Anywhere");
            Assert.IsType<SybaseAnywhereMetadataFinder>(ConfigWindow.CreateMetadataFinder("SAP IQ"));
            // In the .NET form the driver and host arguments leave no trace, while the ODBC form
            // puts Driver in braces and Host first and uses Uid/Pwd instead of UserID/Password.
            Assert.Equal("DatabaseFile=/data/demo.db;UserID=dba;Password=sql", finder.MakeConnectionString("", "", "/data/demo.db", "dba", "sql", false, ConnectionType.NET));
            Assert.Equal("Driver={SQL Anywhere 17};Host=db.example;DatabaseFile=/data/demo.db;Uid=dba;Pwd=sql", finder.MakeConnectionString("SQL Anywhere 17", "db.example", "/data/demo.db", "dba", "sql", false, ConnectionType.ODBC));
            // With caseSensitive false the match is on lower(name). TABLE adds the 'S' and 'U'
            // types after the fixed "1 = 0", and SEQUENCE adds a union over SYS.SYSSEQUENCE.
            Assert.Equal("select name, case trim(type) when 'F' then 'FUNCTION' else type end as type from (select name, type from dbo.sysobjects where (1 = 0 or type = 'S' or type = 'U') union all select sequence_name, 'SEQUENCE' from SYS.SYSSEQUENCE) as objects where lower(name) like ? order by 2, 1",
                finder.GenerateNameScript("x", Kinds(ObjectType.TABLE, ObjectType.SEQUENCE), false));
            // For a body search, PROCEDURE and VIEW become 'P' and 'V' after a leading null, and
            // TABLE adds no type. Because caseSensitive is true, c.text is compared with no
            // lower().
            Assert.Equal("select distinct o.name, case trim(o.type) when 'F' then 'FUNCTION' else o.type end as type from dbo.sysobjects o join dbo.syscomments c on c.id = o.id where o.type in (null,'P','V') and c.text like ? order by 2, 1",
                finder.GetNameByTextColumns("x", Kinds(ObjectType.PROCEDURE, ObjectType.TABLE, ObjectType.VIEW), true));
            // The three rows cover a plain non-null column with a DBNull default, a nullable
            // varchar with a default, and a column whose column_type is "C" and whose default
            // holds an expression.
            var fields = Table(new[] { "column_name", "ss_type_name", "width", "scale", "nulls", "column_type", "default" },
                new object[] { "id", "integer", 4, 0, "N", "R", DBNull.Value }, new object[] { "name", "varchar", 40, 0, "Y", "R", "'x'" }, new object[] { "total", "numeric", 10, 2, "Y", "C", "price * 2" });
            // The expected script shows each rule: DBNull gives no DEFAULT, varchar takes only its
            // width (40) because its scale is 0, numeric takes "(10, 2)", and the "C" row writes
            // COMPUTE (price * 2) in place of DEFAULT.
            Assert.Equal("CREATE TABLE items (\n\tid integer NOT NULL ,\n\tname varchar (40) NULL DEFAULT 'x' ,\n\ttotal numeric (10, 2) NULL COMPUTE (price * 2)\n)", finder.Compose("items", fields, null, null));
            // Only the message text is checked, so any exception type passes as long as it
            // mentions the missing database file.
            Assert.Contains("Specified database file not found", Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "", Missing, "dba", "sql", false, ConnectionType.NET), ConnectionType.NET, Missing)).Message);
        }

        [Fact]
        public void AnywhereKeysTypesAndFunctions()
        {
            // The "SAP IQ" finder is used here, which covers the Anywhere key and constraint
            // scripts.
            var finder = ConfigWindow.CreateMetadataFinder("SAP IQ");
            var connection = new CatalogConnection();
            finder._connection = connection;
            // Both constraint answers share these columns. The unique key leaves primary_table and
            // primary_columns as DBNull because only the foreign key refers to another table.
            string[] keyColumns = { "constraint_name", "constraint_type", "table_name", "columns", "primary_table", "primary_columns" };
            // The answer key joins the catalog table and the constraint name with "|", so each
            // constraint gets its own row set.
            connection.Answer("SYS.SYSCONSTRAINT|fk_items_maker", Table(keyColumns, new object[] { "fk_items_maker", "F", "items", "maker_id, region", "maker", "id, region" }));
            connection.Answer("SYS.SYSCONSTRAINT|uq_items_code", Table(keyColumns, new object[] { "uq_items_code", "U", "items", "code", DBNull.Value, DBNull.Value }));
            connection.Answer("SYS.SYSUSERTYPE", Table(new[] { "script" }, new object[] { "CREATE DOMAIN money_t numeric(12,2) NOT NULL;" }));

            // String2ObjectType("RI") is expected to map to the foreign key kind. The columns
            // strings "maker_id, region" and "id, region" are copied as they are between the
            // parentheses.
            Assert.Equal("ALTER TABLE items ADD CONSTRAINT fk_items_maker FOREIGN KEY (maker_id, region) REFERENCES maker (id, region);", finder.GetDefinition("fk_items_maker", MetadataFinder.String2ObjectType("RI")));
            // A "U" constraint gives a UNIQUE clause with no REFERENCES part, so the DBNull
            // primary columns never show up.
            Assert.Equal("ALTER TABLE items ADD CONSTRAINT uq_items_code UNIQUE (code);", finder.GetDefinition("uq_items_code", MetadataFinder.String2ObjectType("UQ")));
            Assert.Equal("CREATE DOMAIN money_t numeric(12,2) NOT NULL;", finder.GetDefinition("money_t", ObjectType.TYPE));
            // The last query sent must look the domain up by type_name with a positional
            // parameter.
            Assert.Contains("from SYS.SYSUSERTYPE where type_name = ?", connection.Queries.Last());
        }

        [Fact]
        public void UltraLite()
        {
            // UltraLite spells its keywords DBF, UID and PWD in the .NET form.
            var finder = ConfigWindow.CreateMetadataFinder("SAP UltraLite");
            Assert.Equal("DBF=/data/demo.udb;UID=DBA;PWD=sql", finder.MakeConnectionString("", "", "/data/demo.udb", "DBA", "sql", false, ConnectionType.NET));
            // Here the type comes as a domain code string and the size comes separately in
            // domain_info. An empty domain_info or an empty default adds nothing to the script.
            var fields = Table(new[] { "column_name", "domain", "domain_info", "nulls", "default" }, new object[] { "id", "4", "", "N", "autoincrement" }, new object[] { "name", "37", "40", "Y", "" });
            // The expected script pairs "4" with INT and "37" with VARCHAR (40). The id line keeps
            // two spaces where its size would go, and its "autoincrement" default is written
            // unquoted.
            Assert.Equal("CREATE TABLE items (\n\tid INT  NOT NULL DEFAULT autoincrement,\n\tname VARCHAR (40) NULL\n)", finder.Compose("items", fields, null, null));
            // The column search returns each matching table only once (distinct) and labels every
            // hit 'TABLE'.
            Assert.Equal("select distinct t.table_name, 'TABLE' from syscolumn as c inner join systable as t on c.table_id = t.object_id where lower(c.column_name) like ? order by 2, 1", finder.GenerateSearchScript("x", false));
            // Unlike the other finders, this name script puts the text straight into the query as
            // '%x%' instead of using a ? parameter.
            Assert.Equal("select table_name name, 'TABLE' from systable where lower(table_name) like '%x%' order by 2, 1", finder.GenerateNameScript("x", Kinds(ObjectType.TABLE), false));
            var connection = new CatalogConnection();
            finder._connection = connection;
            // One row per column pair of the key. The two rows become the two column lists, in row
            // order.
            connection.Answer("sysindex", Table(new[] { "table_name", "column_name", "primary_table_name", "primary_column_name" }, new object[] { "items", "maker_id", "maker", "id" }, new object[] { "items", "maker_region", "maker", "region" }));
            // The name passed in keeps the "(FOREIGN) " prefix. Column lists are joined with ","
            // and no space, so "maker_id,maker_region" maps to "id,region".
            Assert.Equal("FOREIGN KEY ON items (maker_id,maker_region) REFERENCES maker (id,region)", finder.GetDefinition("(FOREIGN) items_maker", ObjectType.FOREIGN_KEY));
            Assert.Contains("Specified database file not found", Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "", Missing, "DBA", "sql", false, ConnectionType.NET), ConnectionType.NET, Missing)).Message);
        }

        [Fact]
        public void Advantage()
        {
            var finder = ConfigWindow.CreateMetadataFinder("SAP Advantage");
            // The file path goes into Data Source, and ServerType=local is expected to be written
            // without being passed in.
            Assert.Equal("Data Source=/data/demo.add;ServerType=local;User ID=adssys;Password=pw", finder.MakeConnectionString("", "", "/data/demo.add", "adssys", "pw", false, ConnectionType.NET));
            // TABLE and INDEX each add one SELECT against SYSTEM.TABLES and SYSTEM.INDEXES, joined
            // with union all inside the objects subquery.
            Assert.Equal("select Name, type from (select Name, 'TABLE' as type from SYSTEM.TABLES union all select Name, 'INDEX' as type from SYSTEM.INDEXES) as objects where lower(Name) like ? order by 2, 1",
                finder.GenerateNameScript("x", Kinds(ObjectType.TABLE, ObjectType.INDEX), false));
            // Field_Type is a number here. Length and decimals are read for every row, but only
            // some types print them.
            var fields = Table(new[] { "Name", "Field_Type", "Field_Length", "Field_Decimal" }, new object[] { "id", 15, 4, 0 }, new object[] { "name", 4, 40, 0 }, new object[] { "price", 2, 10, 2 });
            // The expected script writes type 15 as a bare autoinc with no size, type 4 as
            // char(40), and type 2 as numeric(10, 2). It leaves a space before each comma except
            // after autoinc.
            Assert.Equal("CREATE TABLE items (\n\tid autoinc,\n\tname char(40) ,\n\tprice numeric(10, 2) \n)", finder.Compose("items", fields, null, null));
            Assert.Contains("Specified database file not found", Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "", Missing, "adssys", "", false, ConnectionType.NET), ConnectionType.NET, Missing)).Message);
        }

        [Fact]
        public void AdvantageRelationsIndexesAndPackages()
        {
            var finder = ConfigWindow.CreateMetadataFinder("SAP Advantage");
            var connection = new CatalogConnection();
            finder._connection = connection;
            // One relation row. The update rule 2 and delete rule 1 come back as plain numbers in
            // the call below.
            connection.Answer("SYSTEM.RELATIONS", Table(new[] { "Name", "RI_Primary_Table", "RI_Foreign_Table", "RI_Foreign_Index", "RI_UpdateRule", "RI_DeleteRule" }, new object[] { "items_maker", "maker", "items", "maker_id", 2, 1 }));
            // Index_Expression lists columns with ";" between them, and Index_Options is 9.
            connection.Answer("SYSTEM.INDEXES", Table(new[] { "Name", "Parent", "Index_Options", "Index_Expression" }, new object[] { "placed", "orders", 9, "placed;customer_id" }));
            connection.Answer("SYSTEM.PACKAGES", Table(new[] { "Name" }, new object[] { "tools" }));
            // Functions are answered per package through a "SYSTEM.FUNCTIONS|tools" key, so the
            // package script can gather its members.
            connection.Answer("SYSTEM.FUNCTIONS|tools", Table(new[] { "Implementation" }, new object[] { "CREATE FUNCTION tools.twice(x integer) RETURNS integer BEGIN RETURN x * 2; END;" }));

            // The foreign key script is a call to sp_CreateReferentialIntegrity with the row's
            // values in column order, followed by three NULL arguments.
            Assert.Equal("EXECUTE PROCEDURE sp_CreateReferentialIntegrity('items_maker', 'maker', 'items', 'maker_id', 2, 1, NULL, NULL, NULL);", finder.GetDefinition("items_maker", ObjectType.FOREIGN_KEY));
            // For options value 9 the script is expected to be UNIQUE, with DESC after each column
            // taken from the ";" list.
            Assert.Equal("CREATE UNIQUE INDEX placed ON orders (placed DESC, customer_id DESC);", finder.GetDefinition("placed", ObjectType.INDEX));
            // The package line comes first, then each function's Implementation on its own line
            // after "\n".
            Assert.Equal("CREATE PACKAGE tools;\nCREATE FUNCTION tools.twice(x integer) RETURNS integer BEGIN RETURN x * 2; END;", finder.GetDefinition("tools", ObjectType.PACKAGE));
        }

        [Fact]
        public void AseForeignKeysAndHanaKeysAndSynonyms()
        {
            var ase = ConfigWindow.CreateMetadataFinder("SAP ASE");
            var connection = new CatalogConnection();
            ase._connection = connection;
            // keycnt 2 means only the f1/r1 and f2/r2 pairs are used. The third pair is DBNull and
            // gets no output.
            connection.Answer("sysreferences|fk_items_maker", Table(new[] { "table_name", "referenced_table", "keycnt", "f1", "r1", "f2", "r2", "f3", "r3" },
                new object[] { "items", "maker", 2, "maker_id", "id", "region", "region", DBNull.Value, DBNull.Value }));
            // ASE writes the same ALTER TABLE form as Anywhere, but without a closing semicolon.
            Assert.Equal("ALTER TABLE items ADD CONSTRAINT fk_items_maker FOREIGN KEY (maker_id, region) REFERENCES maker (id, region)", ase.GetDefinition("fk_items_maker", MetadataFinder.String2ObjectType("RI")));

            var hana = ConfigWindow.CreateMetadataFinder("SAP HANA");
            // HANA reuses the same CatalogConnection, so the queries it sends come after the one
            // from the ASE lookup above.
            hana._connection = connection;
            // The "SYS." key is expected to answer each of the three HANA lookups with the same
            // script row.
            connection.Answer("SYS.", Table(new[] { "script" }, new object[] { "the script" }));
            foreach (var kind in new[] { "SYNONYM", "PRIMARY KEY", "FOREIGN KEY" })
                Assert.Equal("the script", hana.GetDefinition("ITEMS_X", MetadataFinder.String2ObjectType(kind)));
            // Skip(1) drops the query from the ASE lookup. Then the word after " from " in each
            // query gives the catalog table used for each kind, in the order of the loop: synonym,
            // primary key, foreign key.
            Assert.Equal(new[] { "SYS.SYNONYMS", "SYS.CONSTRAINTS", "SYS.REFERENTIAL_CONSTRAINTS" }, connection.Queries.Skip(1).Select(q => q.Split(new[] { " from " }, StringSplitOptions.None)[1].Split(' ')[0]));
        }

        [Fact]
        public void AseAndHana()
        {
            var ase = ConfigWindow.CreateMetadataFinder("SAP ASE");
            // The ASE .NET string is expected to add Port=5000 on its own, since no port is part
            // of the server argument.
            Assert.Equal("Data Source=db.example;Port=5000;Database=pubs2;UID=sa;Password=pw", ase.MakeConnectionString("", "db.example", "pubs2", "sa", "pw", false, ConnectionType.NET));
            // With caseSensitive true the match is on name with no lower(). PROCEDURE brings in
            // both 'P' and 'XP'.
            Assert.Equal("select name, type from (select name, type from sysobjects where type in (null, 'U', 'P', 'XP')) objects where name like ? order by 2, 1", ase.GenerateNameScript("x", Kinds(ObjectType.TABLE, ObjectType.PROCEDURE), true));
            var columns = Table(new[] { "column_name", "type_name", "length", "prec", "scale", "status" },
                new object[] { "id", "int", 4, DBNull.Value, DBNull.Value, 0 }, new object[] { "name", "varchar", 40, DBNull.Value, DBNull.Value, 8 }, new object[] { "price", "numeric", 6, 10, 2, 8 });
            // Status 0 gives NOT NULL and 8 gives NULL. Numeric uses prec and scale (10, 2), not
            // its length 6, and int prints no size.
            Assert.Equal("CREATE TABLE items (\n\tid int NOT NULL,\n\tname varchar(40) NULL,\n\tprice numeric(10, 2) NULL\n)", ase.Compose("items", columns, null, null));
            // Port 1 on the loopback address is not expected to accept a connection, so any
            // exception is enough to pass.
            Assert.ThrowsAny<Exception>(() => ase.EstablishConnection(ase.MakeConnectionString("", "127.0.0.1:1", "pubs2", "sa", "pw", false, ConnectionType.NET), ConnectionType.NET, "pubs2"));

            var hana = ConfigWindow.CreateMetadataFinder("SAP HANA");
            Assert.Equal("Server=db.example:30015;DatabaseName=HXE;UserName=SYSTEM;Password=pw", hana.MakeConnectionString("", "db.example:30015", "HXE", "SYSTEM", "pw", false, ConnectionType.NET));
            // Every branch is limited to CURRENT_SCHEMA. The primary key branch takes distinct
            // CONSTRAINT_NAME because a key can have more than one row.
            Assert.Equal("select distinct name, type from (select TABLE_NAME as name, 'TABLE' as type from SYS.TABLES where SCHEMA_NAME = CURRENT_SCHEMA union all " +
                         "select distinct CONSTRAINT_NAME as name, 'PRIMARY KEY' as type from SYS.CONSTRAINTS where IS_PRIMARY_KEY = 'TRUE' and SCHEMA_NAME = CURRENT_SCHEMA) where lower(name) like ? order by 2, 1",
                hana.GenerateNameScript("x", Kinds(ObjectType.TABLE, ObjectType.PRIMARY_KEY), false));
            var fields = Table(new[] { "COLUMN_NAME", "DATA_TYPE_NAME", "LENGTH", "SCALE", "IS_NULLABLE" },
                new object[] { "ID", "INTEGER", 10, 0, "FALSE" }, new object[] { "NAME", "NVARCHAR", 40, DBNull.Value, "TRUE" }, new object[] { "PRICE", "DECIMAL", 10, 2, "TRUE" });
            // "FALSE" in IS_NULLABLE gives NOT NULL, while "TRUE" writes nothing. A DBNull scale
            // gives just (40), and a scale of 2 gives DECIMAL(10, 2).
            Assert.Equal("CREATE TABLE ITEMS (\n\tID INTEGER NOT NULL,\n\tNAME NVARCHAR(40),\n\tPRICE DECIMAL(10, 2)\n)", hana.Compose("ITEMS", fields, null, null));
            Assert.ThrowsAny<Exception>(() => hana.EstablishConnection(hana.MakeConnectionString("", "127.0.0.1:1", "HXE", "SYSTEM", "pw", false, ConnectionType.NET), ConnectionType.NET, "HXE"));
        }
    }
}
