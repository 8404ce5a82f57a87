using System;
using System.Data;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;
using static SqlDynamite.Tests.CatalogConnection;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// No SQL Server runs here: the scripts are composed from tables shaped like the server's
    /// answers, and connecting fails as the provider does when no server answers.
    /// </summary>
    public class MsSqlTests
    {
        [Fact]
        public void EachServiceBrokerKindShowsItsOwnScript()
        {
            var finder = (MsSqlMetadataFinder)ConfigWindow.CreateMetadataFinder("SQL Azure");
            var connection = new CatalogConnection();
            finder._connection = connection;
            connection.Answer("as broker", Table(new[] { "kind" }, new object[] { "SERVICE_QUEUE" }, new object[] { "SERVICE" }, new object[] { "SERVICE_MESSAGE_TYPE" }, new object[] { "SERVICE_CONTRACT" },
                new object[] { "ROUTE" }, new object[] { "REMOTE_SERVICE_BINDING" }, new object[] { "SERVICE_BROKER_PRIORITY" }));
            connection.Answer("FROM sys.service_queues", Table(new[] { "name", "max_readers", "activation_procedure", "user_name", "is_activation_enabled", "is_receive_enabled", "is_enqueue_enabled", "is_retention_enabled", "is_poison_message_handling_enabled" },
                new object[] { "orders", (short)2, "[dbo].[take_order]", "dbo", true, true, true, false, true }));
            connection.Answer("FROM sys.services", Table(new[] { "name", "queue_name", "contract_name" }, new object[] { "dbo.orders", "orders", "order_contract" }));
            connection.Answer("FROM sys.service_message_types", Table(new[] { "name", "validation" }, new object[] { "dbo.orders", "X" }));
            connection.Answer("FROM sys.service_contracts", Table(new[] { "name", "message_type_name", "is_sent_by_initiator", "is_sent_by_target" }, new object[] { "dbo.orders", "order_message", true, false }));
            connection.Answer("FROM sys.routes", Table(new[] { "name", "remote_service_name", "broker_instance", "lifetime", "address", "mirror_address" }, new object[] { "dbo.orders", "far", DBNull.Value, DBNull.Value, "TCP://far:4022", DBNull.Value }));
            connection.Answer("FROM sys.remote_service_bindings", Table(new[] { "name", "user_name", "remote_service_name", "is_anonymous_on" }, new object[] { "dbo.orders", "dbo", "far", false }));
            connection.Answer("FROM sys.conversation_priorities", Table(new[] { "name", "contract_name", "service_name", "remote_service_name", "priority" }, new object[] { "dbo.orders", DBNull.Value, "orders", DBNull.Value, (byte)7 }));

            var found = MetadataFinder.String2ObjectType("ROUTE");
            Assert.Equal(string.Join(Environment.NewLine,
                    "CREATE QUEUE [dbo.orders] WITH STATUS = ON, RETENTION = OFF, ACTIVATION (STATUS = ON, PROCEDURE_NAME = [dbo].[take_order], MAX_QUEUE_READERS = 2, EXECUTE AS N'dbo'), POISON_MESSAGE_HANDLING (STATUS = ON) ON [PRIMARY]",
                    "CREATE SERVICE [dbo.orders] ON QUEUE orders ([order_contract])",
                    "CREATE MESSAGE TYPE [dbo.orders] VALIDATION WELL_FORMED_XML",
                    "CREATE CONTRACT [dbo.orders] (\t[order_message]  SENT BY INITIATOR)",
                    "CREATE ROUTE [dbo.orders] WITH SERVICE_NAME = N'far', ADDRESS = N'TCP://far:4022'",
                    "CREATE REMOTE SERVICE BINDING [dbo.orders] TO SERVICE N'far' WITH USER = [dbo],  ANONYMOUS = OFF",
                    "CREATE BROKER PRIORITY [dbo.orders] FOR CONVERSATION SET(\n  LOCAL_SERVICE_NAME = N'orders', \n  PRIORITY_LEVEL = 7)"),
                finder.GetDefinition("dbo.orders", found));
            Assert.Equal("dbo.orders", connection.Parameters[0]["name"].Value);

            connection.Answers.Clear();
            connection.Answer("as broker", Table(new[] { "kind" }));
            Assert.Equal("", finder.GetDefinition("gone", found));
        }

        [Fact]
        public void ObjectsWithoutAModuleReachTheirExtendedScripts()
        {
            var finder = ConfigWindow.CreateMetadataFinder("MSSQL");
            var connection = new CatalogConnection();
            finder._connection = connection;
            connection.Answer("sys.sql_modules", Table(new[] { "definition" }));
            connection.Answer("ret_param", Table(new[] { "Name", "DataType", "Length", "NumericPrecision", "NumericScale", "AssemblyName", "ClassName", "MethodName" },
                new object[] { "to_upper", "nvarchar", 50, 0, 0, "text_tools", "Text", "ToUpper" }));
            connection.Answer("param.is_output = 0", Table(new[] { "name", "DataType", "SystemType", "Length", "precision", "scale", "is_nullable", "has_default_value", "default_value" },
                new object[] { "value", "nvarchar", "nvarchar", 50, 0, 0, true, false, DBNull.Value }));
            connection.Answer("clmns", Table(new[] { "col_name" }));
            connection.Answer("sys.trigger_events", Table(new[] { "Name", "TableName", "AssemblyName", "ClassName", "MethodName", "InsteadOf", "Insert", "Update", "Delete" },
                new object[] { "audit", "orders", "audit_tools", "Audit", "Write", false, false, true, false }));

            var nl = Environment.NewLine;
            Assert.Equal("CREATE FUNCTION dbo.to_upper" + nl + "(@value NVARCHAR (50) NULL)" + nl + "RETURNS nvarchar (50)" + nl + "WITH EXECUTE AS CALLER AS EXTERNAL NAME text_tools.Text.ToUpper",
                finder.GetDefinition("dbo.to_upper", MetadataFinder.String2ObjectType("FS")));
            Assert.Equal("CREATE TRIGGER dbo.audit ON orders WITH EXECUTE AS CALLER AFTER UPDATE" + nl + "AS EXTERNAL NAME audit_tools.Audit.Write",
                finder.GetDefinition("dbo.audit", MetadataFinder.String2ObjectType("TA")));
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
            Assert.Equal("CREATE TABLE dbo.orders (\n\tid int IDENTITY(1, 1) NOT NULL,\n\tname nvarchar (max) COLLATE Latin1_General_CI_AS NULL,\n\ttotal AS ([price]*(2)),"
                         + "\n\t CONSTRAINT [PK_orders] PRIMARY KEY CLUSTERED\n\t(\n\t\t[id]\n\t)\n\tON [PRIMARY],"
                         + "\n\t CONSTRAINT [FK_orders_customer] FOREIGN KEY\n\t(\n\t\t[customer_id]\n\t)\n\tREFERENCES [customer] \n\t(\n\t\t[id]\n\t),"
                         + "\n\tCONSTRAINT [CK_total] CHECK ([total]>=(0))\n) ON [PRIMARY]\n",
                finder.Compose("dbo.orders", fields, keys, checks));
            Assert.Equal("CREATE TABLE dbo.t (\n\tid int IDENTITY(1, 1) NOT NULL\n) ON [PRIMARY]\n", finder.Compose("dbo.t", Table(columns, (object[])fields.Rows[0].ItemArray.Clone()), new DataTable(), new DataTable()));

            var typeFields = Table(new[] { "col_name", "col_len", "col_prec", "col_scale", "col_null", "col_typename", "InPrimaryKey", "col_identity", "col_seed", "col_increment" },
                new object[] { "id", 4, 10, 0, false, "int", true, true, 1, 1 },
                new object[] { "code", 10, 0, 0, true, "varchar", false, false, 0, 0 });
            Assert.Equal("CREATE TYPE dbo.ids AS TABLE (\n\tid int  IDENTITY(1, 1) NOT NULL,\n\tcode varchar (10) NULL,\n\tPRIMARY KEY CLUSTERED\n\t(\n\t\tid\n\t)\n)", finder.ComposeTableType("dbo.ids", typeFields));

            var connection = new CatalogConnection();
            finder._connection = connection;
            connection.Answer("inner join sys.types t", Table(new[] { "is_assembly_type", "is_table_type" }, new object[] { false, false }));
            connection.Answer("sys.types AS st", Table(new[] { "col_len", "col_prec", "col_scale", "col_null", "col_typename" }, new object[] { 11, 0, 0, false, "varchar" }));
            Assert.Equal("CREATE TYPE dbo.ssn FROM varchar (11)  NOT NULL", finder.GetDefinition("dbo.ssn", ObjectType.TYPE));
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
