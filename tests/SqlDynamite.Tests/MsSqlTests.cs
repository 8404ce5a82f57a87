using System;
using System.Data;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// No SQL Server runs here: the scripts are composed from tables shaped like the server's
    /// answers, and connecting fails as the provider does when no server answers.
    /// </summary>
    public class MsSqlTests
    {
        static DataTable Table(string[] columns, params object[][] rows)
        {
            var table = new DataTable();
            foreach (var column in columns)
                table.Columns.Add(column, typeof(object));
            foreach (var row in rows)
                table.Rows.Add(row);
            return table;
        }

        [Fact]
        public void TableScriptHasCollationIdentityComputedColumnsAndNamedConstraints()
        {
            var finder = (MsSqlMetadataFinder)ConfigWindow.CreateMetadataFinder("MSSQL");
            var columns = new[] { "col_name", "col_typename", "col_len", "col_prec", "col_scale", "collation", "col_identity", "col_seed", "col_increment", "col_null", "col_iscomputed", "text1" };
            var fields = Table(columns,
                new object[] { "id", "int", 4, 10, 0, DBNull.Value, true, 1, 1, false, 0, DBNull.Value },
                new object[] { "name", "nvarchar", -1, 0, 0, "Latin1_General_CI_AS", false, DBNull.Value, DBNull.Value, true, 0, DBNull.Value },
                new object[] { "total", "decimal", 9, 10, 2, DBNull.Value, false, DBNull.Value, DBNull.Value, true, 1, "([price]*(2))" });
            var keys = Table(new[] { "cName", "cType", "cGroupName", "cRefTable", "cColCount", "cKeyCol1", "cRefCol1" },
                new object[] { "PK_orders", "1", "PRIMARY", DBNull.Value, 1, "id", DBNull.Value },
                new object[] { "FK_orders_customer", "3", DBNull.Value, "[dbo].[customer]", 1, "customer_id", "id" });
            var checks = Table(new[] { "name", "text" }, new object[] { "CK_total", "([total]>=(0))" });
            Assert.Equal("CREATE TABLE dbo.orders (\n\tid int IDENTITY(1, 1) NOT NULL,\n\tname nvarchar (max) COLLATE Latin1_General_CI_AS NULL,\n\ttotal decimal AS ([price]*(2)),"
                         + "\n\t CONSTRAINT [PK_orders] PRIMARY KEY CLUSTERED\n\t(\n\t\t[id]\n\t)\n\tON [PRIMARY],"
                         + "\n\t CONSTRAINT [FK_orders_customer] FOREIGN KEY\n\t(\n\t\t[customer_id]\n\t)\n\tREFERENCES [customer] \n\t(\n\t\t[id]\n\t),"
                         + "\n\tCONSTRAINT [CK_total] CHECK ([total]>=(0))\n) ON [PRIMARY]\n",
                finder.Compose("dbo.orders", fields, keys, checks));
            Assert.Equal("CREATE TABLE dbo.t (\n\tid int IDENTITY(1, 1) NOT NULL\n) ON [PRIMARY]\n", finder.Compose("dbo.t", Table(columns, (object[])fields.Rows[0].ItemArray.Clone()), new DataTable(), new DataTable()));

            var typeFields = Table(new[] { "col_name", "col_len", "col_prec", "col_scale", "col_null", "col_typename", "InPrimaryKey", "col_identity", "col_seed", "col_increment" },
                new object[] { "id", 4, 10, 0, false, "int", true, true, 1, 1 },
                new object[] { "code", 10, 0, 0, true, "varchar", false, false, 0, 0 });
            Assert.Equal("CREATE TYPE dbo.ids AS TABLE (\n\tid int  IDENTITY(1, 1) NOT NULL,\n\tcode varchar (10) NULL\n\tPRIMARY KEY CLUSTERED\n\t(\n\t\tid\n\t)\n)", finder.ComposeTableType("dbo.ids", typeFields));
        }

        [Fact]
        public void ConnectionStringsSearchesAndAServerThatIsNotThere()
        {
            var finder = ConfigWindow.CreateMetadataFinder("MSSQL");
            Assert.Equal("Data Source=db.example;Initial Catalog=shop;Integrated Security=False;User ID=me;Password=secret", finder.MakeConnectionString("", "db.example", "shop", "me", "secret", false, ConnectionType.NET));
            Assert.Equal("Data Source=db.example;Initial Catalog=shop;Integrated Security=True", finder.MakeConnectionString("", "db.example", "shop", "me", "secret", true, ConnectionType.NET));
            Assert.Equal("Driver={ODBC Driver 18 for SQL Server};Server=db.example;Database=shop;Uid=me;Pwd=secret", finder.MakeConnectionString("ODBC Driver 18 for SQL Server", "db.example", "shop", "me", "secret", false, ConnectionType.ODBC));
            Assert.Equal("select distinct s.name + '.' + o.name as name, o.type from sys.columns c, sys.objects o, sys.schemas s where o.schema_id = s.schema_id and c.object_id = o.object_id and (o.type = 'U' or o.type = 'PK' or o.type = 'F' or o.type = 'FK' or o.type = 'UQ') and lower(c.name) like '%o''brien%' order by 2, 1",
                finder.GenerateSearchScript("O'Brien", false));
            Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "127.0.0.1,1", "", "sa", "x", false, ConnectionType.NET), ConnectionType.NET, ""));

            var azure = ConfigWindow.CreateMetadataFinder("SQL Azure");
            Assert.IsType<SqlAzureMetadataFinder>(azure);
            var kinds = ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.PROCEDURE, ObjectType.JOB, ObjectType.REPORT });
            Assert.Equal("select s.name + '.' + o.name as name, type from sys.objects o, sys.schemas s where o.schema_id = s.schema_id and lower(o.name) like '%cust%' and (type is NULL or type = 'U' or type = 'P' or type = 'X' or type = 'PC') order by type, name",
                azure.GenerateNameScript("Cust", kinds, false));
            Assert.Equal("select s.name + '.' + o.name as name, o.type from sys.sql_modules c, sys.objects o, sys.schemas s where o.schema_id = s.schema_id and definition like '%Cust%' and o.object_id = c.object_id and o.type in (null,'P','X','PC') union all select s.name + '.' + o.name as name, 'TABLE' as type from sys.computed_columns c, sys.objects o, sys.schemas s where c.object_id = o.object_id and o.schema_id = s.schema_id and (definition like '%Cust%' or c.name like '%Cust%') order by type, name",
                azure.GetNameByTextColumns("Cust", kinds, true));
        }
    }
}
