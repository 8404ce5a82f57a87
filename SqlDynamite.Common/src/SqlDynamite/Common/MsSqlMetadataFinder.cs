/*
 * Finds SQL Server objects by name, by module text or by column name, and rebuilds CREATE or ALTER
 * scripts for them from catalog views and system procedures. EstablishConnection must run first.
 * It opens the connection through SqlClient, ODBC or OLE DB, which is loaded by reflection, and
 * stores the server's major version in _serverVersion; later queries and Compose use that version
 * to decide on graph-table handling. The Generate* and GetNameByTextColumns methods return query
 * text for the caller to run. The definition methods run their own queries through CreateDataSet
 * and assemble the script from the first result row or rows. Most of them take a "schema.name"
 * string, split it on the dot, and pass each part through Escape before placing it inside a quoted
 * literal. Table, key, check and index text comes from closures in ScriptHelpers. Service Broker
 * names are resolved in GetServiceBrokerDefinitions, which hands each one to the script method for
 * its kind.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Microsoft.FSharp.Collections;
using DatabaseScripting;

namespace SqlDynamite.Common
{
    /// <summary>
    /// SQL Server form of MetadataFinder. _connection, CreateDataSet, Marker, Parameter and
    /// OleDbAssemblyQualifiedName are not declared in this class and come from MetadataFinder, so
    /// every query here runs on the connection that EstablishConnection opened.
    /// </summary>
    [Serializable]
    public class MsSqlMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// Holds the major server version, parsed from the connection's ServerVersion: "15.00.2000"
        /// gives 15. It stays 0 before a connection is made or when parsing fails. Values above 13
        /// turn on the is_node/is_edge handling and the graph_type filter.
        /// </summary>
        public int _serverVersion;

        /// <summary>
        /// Doubles every single quote so the value can sit inside a '...' T-SQL literal, e.g. it's
        /// becomes it''s. A null value comes back as null.
        /// </summary>
        private static string Escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns a connection string for the chosen driver. ODBC is built keyword by keyword;
        /// SqlClient and OLE DB share SqlConnectionStringBuilder, and OLE DB adds only a provider
        /// prefix.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            if (connectionType.IsODBC)
            {
                // Driver is set first, and the server, database and credentials are added as
                // generic keywords through the builder's indexer.
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Server"] = server;
                odbc["Database"] = database;
                // Integrated security writes Trusted_Connection=yes and leaves Uid and Pwd out
                // entirely.
                if (sspi)
                    odbc["Trusted_Connection"] = "yes";
                else
                {
                    odbc["Uid"] = user;
                    odbc["Pwd"] = password;
                }
                return odbc.ConnectionString;
            }
            // A null server or database becomes an empty string before it reaches the builder.
            var builder = new SqlConnectionStringBuilder { DataSource = server ?? "", InitialCatalog = database ?? "", IntegratedSecurity = sspi };
            // User ID and password are written only without integrated security; a null value
            // becomes an empty string.
            if (!sspi)
            {
                builder.UserID = user ?? "";
                builder.Password = password ?? "";
            }
            // OLE DB takes the same keywords after its provider.
            return (connectionType.IsOLEDB ? "Provider=SQLOLEDB;" : "") + builder.ConnectionString;
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // Every database name on the server, sorted by sys.databases.name, taken from the
            // first column as text and turned into an F# list.
            return ListModule.OfSeq(CreateDataSet("select name from sys.databases order by name").Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        /// <summary>
        /// Whether the server holds a ReportServer database, whose catalog the searches then read.
        /// </summary>
        protected virtual bool ReportServerExists()
        {
            // True when at least one row of master.dbo.sysdatabases is named exactly ReportServer.
            // Both search builders call this on every search and add the report union only when it
            // returns true.
            return CreateDataSet("SELECT name FROM master.dbo.sysdatabases WHERE name = 'ReportServer'").Tables[0].Rows.Count > 0;
        }

        /// <summary>
        /// Opens _connection for the given connection type, records _serverVersion, and then
        /// switches to the given database with USE. Each branch does the same three steps with its
        /// own provider's types. Whatever _connection held before is replaced.
        /// </summary>
        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // The union case tag picks the branch; any tag other than 1 or 2 falls through to
            // SqlClient.
            switch (connectionType.Tag)
            {
                case 1: // ODBC
                {
                    _connection = new OdbcConnection(connectionString);
                    _connection.Open();

                    // Only the part before the first dot is parsed, so "14.00.1000" stores 14. A
                    // non-numeric version leaves 0, which keeps graph handling off.
                    int.TryParse(_connection.ServerVersion.Split('.')[0], out _serverVersion);

                    // A null, empty or blank database skips USE, so the connection stays on
                    // whatever database the connection string selected.
                    if (!string.IsNullOrWhiteSpace(database))
                    {
                        // The database name is appended to USE exactly as given, with no quoting.
                        OdbcCommand cmd = new OdbcCommand("use " + database, (OdbcConnection)_connection);
                        cmd.ExecuteNonQuery();
                    }
                    break;
                }
                case 2: // OLEDB
                {
                    // The OLE DB connection type is found by its name plus
                    // OleDbAssemblyQualifiedName, so this code needs no compile-time
                    // System.Data.OleDb reference. If the type cannot be resolved, Type.GetType
                    // returns null and CreateInstance throws.
                    _connection = (DbConnection)Activator.CreateInstance(
                        Type.GetType("System.Data.OleDb.OleDbConnection" + OleDbAssemblyQualifiedName),
                        connectionString);
                    _connection.Open();

                    int.TryParse(_connection.ServerVersion.Split('.')[0], out _serverVersion);

                    if (!string.IsNullOrWhiteSpace(database))
                    {
                        // The OLE DB command is built the same way, with the text and the open
                        // connection as its constructor arguments.
                        DbCommand cmd = (DbCommand)Activator.CreateInstance(
                            Type.GetType("System.Data.OleDb.OleDbCommand" + OleDbAssemblyQualifiedName),
                            "use " + database, _connection);
                        cmd.ExecuteNonQuery();
                    }
                    break;
                }
                default:
                {
                    // Used for every connection type other than ODBC and OLE DB.
                    _connection = new SqlConnection(connectionString);
                    _connection.Open();

                    int.TryParse(_connection.ServerVersion.Split('.')[0], out _serverVersion);

                    if (!string.IsNullOrWhiteSpace(database))
                    {
                        // Here the name is wrapped in double quotes with inner quotes doubled:
                        // my"db becomes "my""db". That allows spaces and other special characters
                        // in the name.
                        SqlCommand cmd = new SqlCommand("use " + "\"" + database.Replace("\"", "\"\"") + "\"", (SqlConnection)_connection);
                        cmd.ExecuteNonQuery();
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Turns col_len into a size suffix: -1, the catalog's mark for max, gives "(max)", and 50
        /// gives "(50)".
        /// </summary>
        private static string LengthClause(DataRow row)
        {
            string length = row["col_len"].ToString().Trim();
            return length.Equals("-1") ? "(max)" : "(" + length + ")";
        }

        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Builds CREATE TABLE from the three tables GetDefColumns returns (sp_MShelpcolumns,
            // sp_MStablekeys, sp_MStablechecks): column lines first, then the named key
            // constraints, then the checks, through the ScriptHelpers closures. On servers above
            // 13, graph tables add AS NODE or AS EDGE. ON [PRIMARY] is always written.
            string front = "CREATE TABLE " + tablename + " (";

            // ColumnDefinitionList is invoked with the row count and an empty accumulator, and the
            // strings it returns are concatenated without separators.
            string columns = string.Concat(new ScriptHelpers.ColumnDefinitionList(fields, new ScriptHelpers.ColumnDefinition()).Invoke(fields.Rows.Count, FSharpList<string>.Empty));

            // The last column line takes a comma when constraints follow it.
            string keyString = (keys.Rows.Count + checks.Rows.Count > 0 ? "," : "") +
                               string.Concat(new ScriptHelpers.KeyDefinitionList(keys, checks, new ScriptHelpers.ConstraintDefinition()).Invoke(keys.Rows.Count, FSharpList<string>.Empty));

            // The check constraint text follows the key text directly, so the comma placement is
            // left to the ScriptHelpers closures.
            string checkString = string.Concat(new ScriptHelpers.CheckDefinitionList(checks, new ScriptHelpers.CheckConstraintDefinition()).Invoke(checks.Rows.Count, FSharpList<string>.Empty));

            string NodeEdge;
            // The graph flags exist only on servers above 13. GetDefColumns fills them into the
            // first row only, which is why the first row is the one read here.
            if (_serverVersion > 13)
            {
                // Reading Rows[0] needs at least one column row; a table with no rows in fields
                // throws here.
                string is_node = fields.Rows[0]["is_node"].ToString();
                string is_edge = fields.Rows[0]["is_edge"].ToString();

                // The flags arrive as the text of boolean values, so "True" is the string form of
                // true. When is_node is true, is_edge is not checked.
                if (string.Equals(is_node, "True"))
                    NodeEdge = " AS NODE ";
                else if (string.Equals(is_edge, "True"))
                    NodeEdge = " AS EDGE ";
                else
                    NodeEdge = " ";
            }
            else
            {
                NodeEdge = " ";
            }

            // For example, a node table ends with "\n) AS NODE ON [PRIMARY]\n", and a plain table
            // ends with "\n) ON [PRIMARY]\n".
            return front + columns + keyString + checkString + "\n)" + NodeEdge + "ON [PRIMARY]\n";
        }

        /// <summary>
        /// Writes one column as "name TYPE size NULL|NOT NULL DEFAULT (...)". ComposeTableFunction
        /// uses it for CLR table-function results. Types whose name contains char or binary get a
        /// length; decimal and numeric get precision and scale. For example, Price decimal with
        /// precision 10, scale 2, nullable and no default gives "Price DECIMAL(10, 2)  NULL", with
        /// the double space coming from the size's trailing space.
        /// </summary>
        private static string ColumnDefinition(DataRow row)
        {
            string size;
            // The type name tests are case-sensitive Contains checks, so both nvarchar and
            // varbinary are matched by their base words.
            if ((!string.Equals(row["col_typename"].ToString(), "bit", StringComparison.CurrentCultureIgnoreCase) &&
                 row["col_typename"].ToString().Contains("char")) ||
                row["col_typename"].ToString().Contains("binary"))
            {
                size = LengthClause(row);
            }
            else if (row["col_typename"].ToString().Contains("decimal") ||
                     row["col_typename"].ToString().Contains("numeric"))
            {
                size = "(" + row["col_prec"].ToString().Trim() + ", " + row["col_scale"].ToString().Trim() + ") ";
            }
            else
            {
                size = "";
            }

            // col_null is compared as lowercase "true". A default is added only when col_default
            // is not DBNull, and its text is trimmed and wrapped in parentheses.
            return row["col_name"].ToString() + " " +
                   row["col_typename"].ToString().ToUpper() +
                   size +
                   (row["col_null"].ToString().ToLower().Equals("true") ? " NULL" : " NOT NULL") +
                   (!DBNull.Value.Equals(row["col_default"]) ? " DEFAULT (" + row["col_default"].ToString().Trim() + ")" : "");
        }

        /// <summary>
        /// Builds CREATE TYPE ... AS TABLE from the rows of GetTypeDefinition's table-type query.
        /// Those rows carry col_identity, col_seed, col_increment and InPrimaryKey for the
        /// ScriptHelpers closures.
        /// </summary>
        public string ComposeTableType(string typename, DataTable fields)
        {
            string front = "CREATE TYPE " + typename + " AS TABLE (";

            // Column lines with their identity, through the ScriptHelpers closures.
            string columns = string.Concat(new ScriptHelpers.FieldDefinitionList(fields, new ScriptHelpers.IdentityColumnDefinition()).Invoke(fields.Rows.Count, FSharpList<string>.Empty));

            // Primary-key columns collect as "a,b". With no key columns, the PRIMARY KEY block is
            // left out; else a comma parts it from the last column.
            string keyString = string.Concat(new ScriptHelpers.PrimaryKeyColumnList(fields).Invoke(fields.Rows.Count, FSharpList<string>.Empty));

            string constraint_string =
                keyString.Length == 0
                    ? ""
                    : ",\n\tPRIMARY KEY CLUSTERED\n\t(\n\t\t" + keyString + "\n\t)\n";

            // The result is "CREATE TYPE dbo.T AS TABLE (" followed by the column lines, an
            // optional PRIMARY KEY CLUSTERED block, and ")".
            return front + columns + constraint_string + ")";
        }

        /// <summary>
        /// Builds the TABLE (...) return clause of a CLR table function from its result columns.
        /// Each row goes through ColumnDefinition, and the pieces are joined with no separator.
        /// </summary>
        public string ComposeTableFunction(DataTable fields)
        {
            string front = "TABLE (";

            string columns = string.Join("", fields.Rows.Cast<DataRow>().Select(ColumnDefinition));

            return front + columns + ")";
        }

        /// <summary>
        /// Fetches the three tables that Compose consumes, in order: columns from sp_MShelpcolumns,
        /// keys from sp_MStablekeys and checks from sp_MStablechecks. The name must be
        /// "schema.table", e.g. dbo.Orders; with no dot, reading nameParts[1] throws, and any
        /// further dotted parts are ignored.
        /// </summary>
        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            string[] nameParts = name.Split('.');
            string schema = nameParts[0];
            string orig_name = nameParts[1];

            // The procedure gets a bracketed name, N'[dbo].[Orders]', with quotes doubled by
            // Escape, and columns ordered by column id.
            string query = string.Format("exec sp_MShelpcolumns N'[{0}].[{1}]', @orderby = 'id'", Escape(schema), Escape(orig_name));

            DataTable mshelpcolumns = CreateDataSet(query).Tables[0];

            // Keys and checks are fetched only when there is more than one column row. Otherwise
            // an empty DataTable with no rows is used, and Compose treats it as having no
            // constraints.
            DataTable mstablekeys =
                mshelpcolumns.Rows.Count > 1
                    ? CreateDataSet(string.Format("exec sp_MStablekeys N'[{0}].[{1}]', null, 14", Escape(schema), Escape(orig_name))).Tables[0]
                    : new DataTable();

            DataTable mstablechecks =
                mshelpcolumns.Rows.Count > 1
                    ? CreateDataSet(string.Format("exec sp_MStablechecks N'[{0}].[{1}]'", Escape(schema), Escape(orig_name))).Tables[0]
                    : new DataTable();

            // Both columns are added on every server so the table's shape does not depend on the
            // version; they stay DBNull unless the graph query below fills them.
            mshelpcolumns.Columns.Add("is_node", typeof(string));
            mshelpcolumns.Columns.Add("is_edge", typeof(string));

            // Graph flags come from sys.tables for the same schema and name and are copied into
            // the first column row only. If sys.tables returns no row, reading Rows[0] throws.
            if (_serverVersion > 13)
            {
                DataSet edgeNode = CreateDataSet(string.Format("select is_node, is_edge from sys.tables as t inner join sys.schemas as s on t.schema_id = s.schema_id where s.name = '{0}' and t.name = '{1}'", Escape(schema), Escape(orig_name)));
                mshelpcolumns.Rows[0]["is_node"] = edgeNode.Tables[0].Rows[0]["is_node"];
                mshelpcolumns.Rows[0]["is_edge"] = edgeNode.Tables[0].Rows[0]["is_edge"];
            }

            // The list order matters: Compose receives the tables as fields, keys and checks in
            // this order.
            return ListModule.OfSeq(new[] { mshelpcolumns, mstablekeys, mstablechecks });
        }

        /// <summary>
        /// The Service Broker objects called name, each written by its own kind's script: the name
        /// search lists them all as SERVICE_QUEUE, a queue with its schema and the others by name.
        /// </summary>
        private FSharpList<string> GetServiceBrokerDefinitions(string name)
        {
            // Maps each kind label in the union query below to the method that scripts that kind.
            // Every label the query can return has an entry, so the lookup in the return statement
            // finds one.
            var scripts = new Dictionary<string, Func<string, string>>
            {
                { "SERVICE_QUEUE", GetServiceQueueDefinition }, { "SERVICE", GetServiceDefinition }, { "SERVICE_MESSAGE_TYPE", GetServiceMessageTypeDefinition }, { "SERVICE_CONTRACT", GetServiceContractDefinition },
                { "ROUTE", GetServiceRouteDefinition }, { "REMOTE_SERVICE_BINDING", GetRemoteServiceBinding }, { "SERVICE_BROKER_PRIORITY", GetBrokerPriority }
            };
            // Puts every broker object name into one union with its kind. Queue names are written
            // as "schema.queue" so they match the form the name search gives. COLLATE
            // DATABASE_DEFAULT gives all branches one collation for the union and the comparison.
            // The name is passed as a parameter through Marker and Parameter rather than spliced
            // into the text.
            DataRowCollection kinds = CreateDataSet("select kind from (select 'SERVICE_QUEUE' as kind, (s.name + '.' + q.name) COLLATE DATABASE_DEFAULT as name from sys.service_queues q join sys.schemas s on s.schema_id = q.schema_id" +
                                                    " union all select 'SERVICE', name COLLATE DATABASE_DEFAULT from sys.services union all select 'SERVICE_MESSAGE_TYPE', name COLLATE DATABASE_DEFAULT from sys.service_message_types" +
                                                    " union all select 'SERVICE_CONTRACT', name COLLATE DATABASE_DEFAULT from sys.service_contracts union all select 'ROUTE', name COLLATE DATABASE_DEFAULT from sys.routes" +
                                                    " union all select 'REMOTE_SERVICE_BINDING', name COLLATE DATABASE_DEFAULT from sys.remote_service_bindings union all select 'SERVICE_BROKER_PRIORITY', name COLLATE DATABASE_DEFAULT from sys.conversation_priorities) as broker" +
                                                    " where name = " + Marker("name"), Parameter("name", name)).Tables[0].Rows;
            // No match gives an empty list. Otherwise each matching kind is scripted with the same
            // name, and the scripts are joined by new lines into a one-item list; a name shared
            // by, say, a service and a contract yields both scripts.
            return kinds.Count == 0 ? FSharpList<string>.Empty : ListModule.OfSeq(new[] { string.Join(Environment.NewLine, kinds.Cast<DataRow>().Select(kind => scripts[kind[0].ToString()](name))) });
        }

        /// <summary>
        /// Returns an object's source text as a list of at most one string; queue-typed names go to
        /// the broker scripts instead.
        /// </summary>
        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            if (objtype.IsServiceQueue)
                return GetServiceBrokerDefinitions(name);
            // Other objects must be named "schema.object".
            string[] nameParts = name.Split('.');
            string owner = nameParts[0];
            string orig_name = nameParts[1];

            // Reads the object's text from sys.sql_modules and returns it as a one-item list. An
            // extended or CLR object has no module row, and its text is empty.
            string query =
                "select definition from sys.sql_modules c, sys.objects o, sys.schemas s where o.schema_id = s.schema_id and s.name = '" +
                Escape(owner) + "' and o.name = '" + Escape(orig_name) + "' and o.object_id = c.object_id";

            DataRowCollection rows = CreateDataSet(query).Tables[0].Rows;
            // Only the first module row is used; with no row the list is empty.
            return rows.Count == 0 ? FSharpList<string>.Empty : FSharpList<string>.Cons(rows[0][0].ToString(), FSharpList<string>.Empty);
        }

        /// <summary>
        /// Builds a query that returns (name, type) rows for objects whose module text contains
        /// searchStr. When case is ignored, both the text and the search are lowercased. Optional
        /// unions add job steps, reports and computed columns depending on the requested types.
        /// </summary>
        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            string caseClause =
                !caseSensitive
                    ? "select s.name + '.' + o.name as name, o.type from sys.sql_modules c, sys.objects o, sys.schemas s where o.schema_id = s.schema_id and lower(definition) like '%" + Escape(searchStr.ToLower())
                    : "select s.name + '.' + o.name as name, o.type from sys.sql_modules c, sys.objects o, sys.schemas s where o.schema_id = s.schema_id and definition like '%" + Escape(searchStr);

            // The open "in (null" ends here; the type codes are appended after it and closed
            // further down.
            string commonClause =
                caseClause + "%' and o.object_id = c.object_id and o.type in (null";

            bool jobFilter = types.Contains(ObjectType.JOB);

            // Runs a query against master every time, even when REPORT was not requested.
            bool reportServerExists = ReportServerExists();

            bool reportFilter = reportServerExists && types.Contains(ObjectType.REPORT);

            // Asking for TABLE also searches the definitions and names of computed columns,
            // reported under their table's name with type 'TABLE'.
            bool computedFilter = types.Contains(ObjectType.TABLE);

            // SQL Agent job steps in msdb whose command text contains the search; each match
            // reports the job name with type 'JOB'.
            string jobClause =
                jobFilter
                    ? (!caseSensitive
                        ? " union all select name COLLATE DATABASE_DEFAULT, 'JOB' as type from msdb.dbo.sysjobs as j inner join msdb.dbo.sysjobsteps as s on s.job_id = j.job_id where lower(command) like '%" + Escape(searchStr.ToLower()) + "%'"
                        : " union all select name COLLATE DATABASE_DEFAULT, 'JOB' as type from msdb.dbo.sysjobs as j inner join msdb.dbo.sysjobsteps as s on s.job_id = j.job_id where command like '%" + Escape(searchStr) + "%'")
                    : "";

            // Report content is stored as varbinary, so it is converted to XML and then to
            // nvarchar(max) before LIKE can search it.
            string reportClause =
                reportFilter
                    ? (!caseSensitive
                        ? " union all select name COLLATE DATABASE_DEFAULT, 'REPORT' as type from ReportServer.dbo.Catalog where lower(CONVERT(NVARCHAR(MAX),CONVERT(XML,CONVERT(VARBINARY(MAX),Content)))) like '%" + Escape(searchStr.ToLower()) + "%'"
                        : " union all select name COLLATE DATABASE_DEFAULT, 'REPORT' as type from ReportServer.dbo.Catalog where CONVERT(NVARCHAR(MAX),CONVERT(XML,CONVERT(VARBINARY(MAX),Content))) like '%" + Escape(searchStr) + "%'")
                    : "";

            string computedColumnClause =
                computedFilter
                    ? (!caseSensitive
                        ? " union all select s.name + '.' + o.name as name, 'TABLE' as type from sys.computed_columns c, sys.objects o, sys.schemas s where c.object_id = o.object_id and o.schema_id = s.schema_id and (lower(definition) like '%" + Escape(searchStr.ToLower()) + "%' or lower(c.name) like '%" + Escape(searchStr.ToLower()) + "%')"
                        : " union all select s.name + '.' + o.name as name, 'TABLE' as type from sys.computed_columns c, sys.objects o, sys.schemas s where c.object_id = o.object_id and o.schema_id = s.schema_id and (definition like '%" + Escape(searchStr) + "%' or c.name like '%" + Escape(searchStr) + "%')")
                    : "";

            // Each type adds its server codes after the null, e.g. VIEW and TRIGGER give
            // "in (null,'V','TR','TA')". The optional union parts follow the closing parenthesis.
            string finalClause = commonClause + string.Concat(new ScriptHelpers.TypeFilterCodes(types).Invoke(types.Length, FSharpList<string>.Empty)) + ")" + jobClause + reportClause + computedColumnClause;

            // Rows are sorted by type and then by name across every part of the union.
            return finalClause + " order by type, name";
        }

        /// <summary>
        /// Builds a query returning (name, type) rows for objects whose name contains search. It
        /// starts from sys.objects and adds unions for indexes, user types, jobs, reports and
        /// broker objects when those types are requested.
        /// </summary>
        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            string caseClause =
                !caseSensitive
                    ? "select s.name + '.' + o.name as name, type from sys.objects o, sys.schemas s where o.schema_id = s.schema_id and lower(o.name) like '%" + Escape(search.ToLower())
                    : "select s.name + '.' + o.name as name, type from sys.objects o, sys.schemas s where o.schema_id = s.schema_id and o.name like '%" + Escape(search);

            // The clause opens with "(type is NULL"; ObjectTypeFilterClause's output follows it,
            // and the ")" added below closes it.
            string nameClause =
                caseClause + "%' and (type is NULL";

            bool indexFilter = types.Contains(ObjectType.INDEX);

            bool UDDTFilter = types.Contains(ObjectType.TYPE);

            bool jobFilter = types.Contains(ObjectType.JOB);

            bool serviceFilter = types.Contains(ObjectType.SERVICE_QUEUE);

            // Like the text search, this probes for ReportServer on every call.
            bool reportServerExists = ReportServerExists();

            bool reportFilter = reportServerExists && types.Contains(ObjectType.REPORT);

            // Escaped once and shared by every union below: the lowercase form for
            // case-insensitive matching and the original form otherwise.
            string lowerSearch = Escape(search.ToLower());
            string exactSearch = Escape(search);

            // Indexes on objects other than type 'S', excluding primary keys and any index that
            // shares its name with an F or FK object, are reported as "schema.index" with type
            // 'INDEX'.
            string indexClause =
                indexFilter
                    ? (!caseSensitive
                        ? string.Format(" union all select s.name + '.' + i.name as name, 'INDEX' as type from sys.indexes as i, sys.objects as o, sys.schemas as s where o.object_id = i.object_id and o.schema_id = s.schema_id and o.type <> 'S' and lower(i.name) like '%{0}%' and is_primary_key = 0 and not exists (select null from sys.objects where name = i.name and (type = 'FK' or type = 'F'))", lowerSearch)
                        : string.Format(" union all select s.name + '.' + i.name as name, 'INDEX' as type from sys.indexes as i, sys.objects as o, sys.schemas as s where o.object_id = i.object_id and o.schema_id = s.schema_id and o.type <> 'S' and i.name like '%{0}%' and is_primary_key = 0 and not exists (select null from sys.objects where name = i.name and (type = 'FK' or type = 'F'))", exactSearch))
                    : "";

            // Only types with is_user_defined = 1 are listed, as "schema.type" with type 'TYPE'.
            string UDDTClause =
                UDDTFilter
                    ? (!caseSensitive
                        ? string.Format(" union all select s.name + '.' + t.name as name, 'TYPE' as type from sys.types t, sys.schemas s where t.schema_id = s.schema_id and is_user_defined = 1 and lower(t.name) like '%{0}%'", lowerSearch)
                        : string.Format(" union all select s.name + '.' + t.name as name, 'TYPE' as type from sys.types t, sys.schemas s where t.schema_id = s.schema_id and is_user_defined = 1 and t.name like '%{0}%'", exactSearch))
                    : "";

            string jobClause =
                jobFilter
                    ? (!caseSensitive
                        ? string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'JOB' as type from msdb.dbo.sysjobs where lower(name) like '%{0}%'", lowerSearch)
                        : string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'JOB' as type from msdb.dbo.sysjobs where name like '%{0}%'", exactSearch))
                    : "";

            // Only Catalog rows of type 2 that have content are listed, with type 'REPORT'.
            string reportClause =
                reportFilter
                    ? (!caseSensitive
                        ? string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'REPORT' as type from ReportServer.dbo.Catalog where lower(name) like '%{0}%' and content is not null and type = 2", lowerSearch)
                        : string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'REPORT' as type from ReportServer.dbo.Catalog where name like '%{0}%' and content is not null and type = 2", exactSearch))
                    : "";

            // Queues are not part of these unions. The six other broker kinds each get a union
            // tagged with their kind label, searched by their unqualified name.
            string serviceClause;
            if (serviceFilter)
            {
                if (!caseSensitive)
                {
                    serviceClause =
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE' as type from sys.services where lower(name) like '%{0}%'", lowerSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE_MESSAGE_TYPE' as type from sys.service_message_types where lower(name) like '%{0}%'", lowerSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE_CONTRACT' as type from sys.service_contracts where lower(name) like '%{0}%'", lowerSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'ROUTE' as type from sys.routes where lower(name) like '%{0}%'", lowerSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'REMOTE_SERVICE_BINDING' as type from sys.remote_service_bindings where lower(name) like '%{0}%'", lowerSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE_BROKER_PRIORITY' as type from sys.conversation_priorities where lower(name) like '%{0}%'", lowerSearch);
                }
                else
                {
                    serviceClause =
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE' as type from sys.services where name like '%{0}%'", exactSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE_MESSAGE_TYPE' as type from sys.service_message_types where name like '%{0}%'", exactSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE_CONTRACT' as type from sys.service_contracts where name like '%{0}%'", exactSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'ROUTE' as type from sys.routes where name like '%{0}%'", exactSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'REMOTE_SERVICE_BINDING' as type from sys.remote_service_bindings where name like '%{0}%'", exactSearch) +
                        string.Format(" union all select name COLLATE DATABASE_DEFAULT, 'SERVICE_BROKER_PRIORITY' as type from sys.conversation_priorities where name like '%{0}%'", exactSearch);
                }
            }
            else
            {
                serviceClause = "";
            }

            // The optional unions follow the closing parenthesis, so they are not affected by the
            // type filter on sys.objects.
            string finalClause = nameClause + string.Concat(new ScriptHelpers.ObjectTypeFilterClause(types).Invoke(types.Length, FSharpList<string>.Empty)) + ")" + indexClause + UDDTClause + jobClause + reportClause + serviceClause;

            return finalClause + " order by type, name";
        }

        /// <summary>
        /// Builds a query for tables and constraint objects (types U, PK, F, FK, UQ) that own a
        /// column whose name contains search. DISTINCT gives one row per object even when several
        /// of its columns match.
        /// </summary>
        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Above version 13, columns with a graph_type are skipped, so the internal columns of
            // graph tables do not match.
            string query =
                _serverVersion > 13
                    ? "select distinct s.name + '.' + o.name as name, o.type from sys.columns c, sys.objects o, sys.schemas s where c.graph_type is null and o.schema_id = s.schema_id and c.object_id = o.object_id and (o.type = 'U' or o.type = 'PK' or o.type = 'F' or o.type = 'FK' or o.type = 'UQ')"
                    : "select distinct s.name + '.' + o.name as name, o.type from sys.columns c, sys.objects o, sys.schemas s where o.schema_id = s.schema_id and c.object_id = o.object_id and (o.type = 'U' or o.type = 'PK' or o.type = 'F' or o.type = 'FK' or o.type = 'UQ')";

            string searchClause =
                !caseSensitive
                    ? " and lower(c.name) like '%" + Escape(search.ToLower())
                    : " and c.name like '%" + Escape(search);

            // "order by 2, 1" sorts by type and then by name.
            return query + searchClause + "%' order by 2, 1";
        }

        /// <summary>
        /// Rebuilds ALTER TABLE ... ADD CONSTRAINT ... FOREIGN KEY for a "schema.constraint" name.
        /// It finds the parent table through sysconstraints and reads the column pairs from
        /// sp_MStablekeys.
        /// </summary>
        public override string GetForeignKeyDefinition(string constraintName)
        {
            string[] nameParts = constraintName.Split('.');
            string schema = nameParts[0];
            string constraint = nameParts[1];

            // Matches on the constraint name only, and the first row's table name is used.
            DataSet alter_table = CreateDataSet(string.Format("select o2.name from sys.objects as o1, sysconstraints as c, sys.objects as o2, sys.schemas as s where s.schema_id = o1.schema_id and o1.object_id = c.constid and c.id = o2.object_id and o1.name = '{0}'", Escape(constraint)));
            string table_name = alter_table.Tables[0].Rows[0][0].ToString().Trim();

            // sp_MStablekeys with @keyname returns a row for the named key; only its first row is
            // read.
            string query = string.Format("exec sp_MStablekeys @keyname='[{0}].[{1}]'", Escape(schema), Escape(constraint));
            DataSet ds = CreateDataSet(query);

            DataRow row = ds.Tables[0].Rows[0];
            // cColCount gives the number of column pairs; the key and referenced columns are
            // numbered cKeyCol1..cKeyColN and cRefCol1..cRefColN.
            int count = (int)row["cColCount"];

            // For example, a count of 2 reads cKeyCol1 and cKeyCol2 as text.
            Func<string, int, FSharpList<string>> getColAsString = (col, len) =>
                ListModule.OfSeq(Enumerable.Range(1, len).Select(i => row[col + i.ToString()].ToString()));

            FSharpList<string> key_columns = getColAsString("cKeyCol", count);
            FSharpList<string> ref_columns = getColAsString("cRefCol", count);

            // The F# list's text form has its brackets and semicolons removed to leave bare column
            // names.
            string formatted_key_columns = key_columns.ToString().Replace("[", "").Replace("]", "").Replace(";", "");
            string formatted_ref_columns = ref_columns.ToString().Replace("[", "").Replace("]", "").Replace(";", "");

            // cRefTable supplies the referenced table, trimmed, and the schema and constraint are
            // written as the caller passed them.
            return "ALTER TABLE " + schema + "." + table_name + " ADD CONSTRAINT " +
                   constraint + " FOREIGN KEY (" + formatted_key_columns + ") " + "REFERENCES " +
                   row["cRefTable"].ToString().Trim() + " (" + formatted_ref_columns + ")";
        }

        /// <summary>
        /// Scans the first len rows of sp_helpindex output for a row whose first column equals
        /// index_name after trimming. It returns that row's third column, the key list, with
        /// brackets and semicolons removed. When no row matches, it returns an empty string.
        /// </summary>
        private static string GetIndexKeys(DataRowCollection indexRows, string index_name, int len)
        {
            for (int i = 0; i < len; i++)
            {
                if (indexRows[i][0].ToString().Trim().Equals(index_name))
                {
                    return indexRows[i][2].ToString().Replace("[", "").Replace("]", "").Replace(";", "");
                }
            }
            return "";
        }

        /// <summary>
        /// Rebuilds ALTER TABLE ... ADD CONSTRAINT ... PRIMARY KEY for a "schema.index" name,
        /// taking the key columns from the table's sp_helpindex output.
        /// </summary>
        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            string[] nameParts = constraintName.Split('.');
            string schema = nameParts[0];
            string index_name = nameParts[1];

            // The owning table is found by index name only, and the first row wins.
            string primary_key = string.Format("select o.name from sys.objects as o, sys.indexes as i, sys.schemas as s where s.schema_id = o.schema_id and i.object_id = o.object_id and i.name = '{0}'", Escape(index_name));
            string table_name = CreateDataSet(primary_key).Tables[0].Rows[0][0].ToString().Trim();

            // sp_helpindex lists every index of the table, and GetIndexKeys then picks the one
            // with this name.
            DataSet helpIndex = CreateDataSet(string.Format("exec sp_helpindex '[{0}].[{1}]'", Escape(schema), Escape(table_name)));
            DataRowCollection primaryKeyColumns = helpIndex.Tables[0].Rows;
            int number = primaryKeyColumns.Count;

            string key_columns = GetIndexKeys(primaryKeyColumns, index_name, number);

            return "ALTER TABLE " + schema + "." + table_name + " ADD CONSTRAINT " +
                   index_name + " PRIMARY KEY (" + key_columns + ")";
        }

        /// <summary>
        /// Rebuilds CREATE INDEX for a "schema.index" name by finding its table and passing that
        /// table's sp_helpindex rows to ScriptHelpers.CreateIndexScript.
        /// </summary>
        public override string GetIndexDefinition(string constraintName)
        {
            string[] nameParts = constraintName.Split('.');
            string schema = nameParts[0];
            string index_name = nameParts[1];

            // Like the primary-key lookup, the table is found by index name, and the first row is
            // used.
            string indexKey = string.Format("select o.name from sys.objects as o, sys.indexes as i, sys.schemas as s where s.schema_id = o.schema_id and i.object_id = o.object_id and i.name = '{0}'", Escape(index_name));
            string table_name = CreateDataSet(indexKey).Tables[0].Rows[0][0].ToString().Trim();

            DataSet helpIndex = CreateDataSet(string.Format("exec sp_helpindex '[{0}].[{1}]'", Escape(schema), Escape(table_name)));
            DataRowCollection indexKeyColumns = helpIndex.Tables[0].Rows;
            int number = indexKeyColumns.Count;

            // sp_helpindex's description gives CLUSTERED, NONCLUSTERED and UNIQUE.
            return new ScriptHelpers.CreateIndexScript(schema, index_name, table_name, indexKeyColumns).Invoke(number);
        }

        /// <summary>
        /// Rebuilds CREATE SEQUENCE from sys.sequences for a "schema.sequence" name.
        /// </summary>
        public override string GetSequenceDefinition(string sequenceName)
        {
            string[] nameParts = sequenceName.Split('.');
            string schema = nameParts[0];
            string sequence = nameParts[1];

            // The schema is joined straight into the format string, so its braces are doubled to
            // survive string.Format: a{b becomes a{{b and comes out as a{b. The sequence name goes
            // in through {0}. A missing sequence makes Rows[0] throw.
            string query = string.Format("select start_value,increment,minimum_value,maximum_value,precision,scale,is_cached from sys.sequences s, sys.schemas u where s.schema_id = u.schema_id and u.name = '" + Escape(schema).Replace("{", "{{").Replace("}", "}}") + "' and s.name='{0}'", Escape(sequence));
            DataRow sequenceProperties = CreateDataSet(query).Tables[0].Rows[0];
            // The type is always written as [numeric] with the sequence's precision and scale,
            // e.g. "AS [numeric] (18,0) START WITH 1".
            string start_part = "CREATE SEQUENCE " + sequenceName + " AS [numeric] (" + sequenceProperties["precision"].ToString() + "," + sequenceProperties["scale"].ToString() + ") START WITH " + sequenceProperties["start_value"].ToString();
            string middle_part = " INCREMENT BY " + sequenceProperties["increment"].ToString() + " MINVALUE " + sequenceProperties["minimum_value"].ToString() + " MAXVALUE " + sequenceProperties["maximum_value"].ToString();
            // NO CACHE is added only when is_cached is false. A cached sequence writes no cache
            // clause, so no cache size appears.
            string end_part = !(bool)sequenceProperties["is_cached"] ? " NO CACHE" : "";
            return start_part + middle_part + end_part;
        }

        /// <summary>
        /// Rebuilds CREATE SYNONYM from sys.synonyms, using base_object_name as the target.
        /// </summary>
        public override string GetSynonymDefinition(string synonymName)
        {
            string[] nameParts = synonymName.Split('.');
            string schema = nameParts[0];
            string synonym = nameParts[1];

            // Braces in the schema are doubled for the same reason as in the sequence query.
            string query = string.Format("select s.name, base_object_name from sys.synonyms s, sys.schemas u where s.schema_id = u.schema_id and u.name = '" + Escape(schema).Replace("{", "{{").Replace("}", "}}") + "' and s.name='{0}'", Escape(synonym));
            DataRow synonymProperties = CreateDataSet(query).Tables[0].Rows[0];
            return "CREATE SYNONYM " + synonymName + " FOR " + synonymProperties["base_object_name"].ToString();
        }

        /// <summary>
        /// Scripts a "schema.type" user type in one of three ways: a table type through
        /// ComposeTableType, a CLR type as EXTERNAL NAME, or an alias type as FROM base type with
        /// size and nullability. An alias or CLR type that its own query does not find gives an
        /// empty string.
        /// </summary>
        public override string GetTypeDefinition(string typeName)
        {
            string[] udtt_id = typeName.Split('.');
            string schema = udtt_id[0];
            string udtt = udtt_id[1];

            // Selects every column of the joined schema and type rows; a type that is not found
            // makes Rows[0] throw.
            DataRow typeDefinition = CreateDataSet(string.Format("select * from sys.schemas s inner join sys.types t on t.schema_id = s.schema_id where s.name = '{0}' and t.name = '{1}'", Escape(schema), Escape(udtt))).Tables[0].Rows[0];
            bool isAssemblyType = (bool)typeDefinition["is_assembly_type"];
            // When the result has no is_table_type column, the type is treated as not a table
            // type.
            bool isTableType =
                typeDefinition.Table.Columns.Contains("is_table_type")
                    ? (bool)typeDefinition["is_table_type"]
                    : false;

            if (isTableType)
            {
                // Reads the table type's columns with the names ComposeTableType expects.
                // max_length counts bytes, so nchar and nvarchar lengths are halved: nvarchar(50)
                // has max_length 100 and gives col_len 50, while -1 stays -1. InPrimaryKey is true
                // for key columns, and missing identity seed and increment become 0.
                string query = string.Format(
                    "SELECT\n" +
                    "clmns.name AS col_name,\n" +
                    "CAST(CASE WHEN baset.name IN (N'nchar', N'nvarchar') AND clmns.max_length <> -1 THEN clmns.max_length/2 ELSE clmns.max_length END AS int) AS col_len,\n" +
                    "CAST(clmns.precision AS int) AS col_prec,\n" +
                    "CAST(clmns.scale AS int) AS col_scale,\n" +
                    "clmns.is_nullable AS col_null,\n" +
                    "ISNULL(baset.name, N'') AS col_typename,\n" +
                    "CAST(ISNULL(cik.index_column_id, 0) AS bit) AS [InPrimaryKey],\n" +
                    "clmns.is_identity AS col_identity,\n" +
                    "CAST(ISNULL(ic.seed_value,0) AS bigint) AS col_seed,\n" +
                    "CAST(ISNULL(ic.increment_value,0) AS bigint) AS col_increment\n" +
                    "FROM\n" +
                    "sys.table_types AS tt\n" +
                    "INNER JOIN sys.all_columns AS clmns ON clmns.object_id=tt.type_table_object_id\n" +
                    "INNER JOIN sys.schemas AS sc ON sc.schema_id = tt.schema_id\n" +
                    "LEFT OUTER JOIN sys.indexes AS ik ON ik.object_id = clmns.object_id and 1=ik.is_primary_key\n" +
                    "LEFT OUTER JOIN sys.index_columns AS cik ON cik.index_id = ik.index_id and cik.column_id = clmns.column_id and cik.object_id = clmns.object_id and 0 = cik.is_included_column\n" +
                    "LEFT OUTER JOIN sys.identity_columns AS ic ON ic.object_id = clmns.object_id and ic.column_id = clmns.column_id\n" +
                    "LEFT OUTER JOIN sys.types AS baset ON (baset.user_type_id = clmns.system_type_id and baset.user_type_id = baset.system_type_id) or ((baset.system_type_id = clmns.system_type_id) and (baset.user_type_id = clmns.user_type_id) and (baset.is_user_defined = 0) and (baset.is_assembly_type = 1)) \n" +
                    "WHERE sc.name = '{0}' AND tt.name = '{1}'", Escape(schema), Escape(udtt));
                DataTable dt = CreateDataSet(query).Tables[0];
                return ComposeTableType(typeName, dt);
            }
            else if (isAssemblyType)
            {
                // Reads the assembly name and class of the CLR type; a missing class comes back as
                // an empty string.
                string query = string.Format(
                    "SELECT\n" +
                    "atypes.name AS name,\n" +
                    "asmbl.name AS AssemblyName,\n" +
                    "ISNULL(atypes.assembly_class,N'') AS ClassName\n" +
                    "FROM\n" +
                    "sys.assembly_types AS atypes\n" +
                    "INNER JOIN sys.assemblies AS asmbl ON (asmbl.assembly_id = atypes.assembly_id) and (atypes.is_user_defined = 1)\n" +
                    "INNER JOIN sys.schemas AS satypes ON satypes.schema_id = atypes.schema_id\n" +
                    "WHERE satypes.name = '{0}' and atypes.name = '{1}'", Escape(schema), Escape(udtt));
                // The query runs once to test for a row and again to read it.
                if (CreateDataSet(query).Tables[0].Rows.Count > 0)
                {
                    DataRow row = CreateDataSet(query).Tables[0].Rows[0];
                    // A class name is written as a bracketed part after the assembly, e.g.
                    // "EXTERNAL NAME [Geo].[Shapes.Point]"; an empty class leaves only the
                    // assembly.
                    string className = string.IsNullOrWhiteSpace(row["ClassName"].ToString()) ? "" : "." + "[" + row["ClassName"].ToString() + "]";
                    return "CREATE TYPE " + typeName + Environment.NewLine + "EXTERNAL NAME [" + row["AssemblyName"].ToString() + "]" + className;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                // Reads the alias type and its base type name, applying the same byte-to-character
                // halving for nchar and nvarchar. Alongside the schema and name, the filter keeps
                // rows whose schema_id is not 4, whose system_type_id is not 240, and whose
                // user_type_id differs from its system_type_id.
                string query = string.Format(
                    "SELECT\n" +
                    "st.name AS col_name,\n" +
                    "CAST(CASE WHEN baset.name IN (N'nchar', N'nvarchar') AND st.max_length <> -1 THEN st.max_length/2 ELSE st.max_length END AS int) AS col_len,\n" +
                    "CAST(st.precision AS int) AS col_prec,\n" +
                    "CAST(st.scale AS int) AS col_scale,\n" +
                    "st.is_nullable AS col_null,\n" +
                    "baset.name AS col_typename\n" +
                    "FROM\n" +
                    "sys.types AS st\n" +
                    "INNER JOIN sys.schemas AS sst ON sst.schema_id = st.schema_id\n" +
                    "LEFT OUTER JOIN sys.types AS baset ON (baset.user_type_id = st.system_type_id and baset.user_type_id = baset.system_type_id) or ((baset.system_type_id = st.system_type_id) and (baset.user_type_id = st.user_type_id) and (baset.is_user_defined = 0) and (baset.is_assembly_type = 1)) \n" +
                    "WHERE\n" +
                    "(st.schema_id!=4 and st.system_type_id!=240 and st.user_type_id != st.system_type_id) and sst.name = '{0}' and st.name = '{1}'", Escape(schema), Escape(udtt));
                if (CreateDataSet(query).Tables[0].Rows.Count > 0)
                {
                    DataRow row = CreateDataSet(query).Tables[0].Rows[0];
                    string cType = row["col_typename"].ToString();
                    string cLength = row["col_len"].ToString().Trim();
                    string cLen;
                    switch (cType.ToLower())
                    {
                        case "char":
                        case "varchar":
                        case "nchar":
                        case "nvarchar":
                        case "binary":
                        case "varbinary":
                            // -1 becomes max, so varchar with col_len 20 gives " (20) " and
                            // varbinary with -1 gives " (max) ".
                            cLen = " (" + (cLength.Equals("-1") ? "max" : cLength) + ") ";
                            break;
                        case "decimal":
                        case "numeric":
                            // Precision and scale are written with a space after the comma, e.g. "
                            // (10, 2) ".
                            cLen = " (" + row["col_prec"].ToString().Trim() + ", " + row["col_scale"].ToString().Trim() + ") ";
                            break;
                        default:
                            cLen = "";
                            break;
                    }
                    string cNull = (bool)row["col_null"] ? " NULL" : " NOT NULL";
                    // For example, a non-nullable varchar(20) named dbo.Code gives "CREATE TYPE
                    // dbo.Code FROM varchar (20)  NOT NULL".
                    return "CREATE TYPE " + typeName + " FROM " + row["col_typename"].ToString() + cLen.Replace("-1", "max") + cNull;
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Lists a SQL Agent job's steps, one per line, as "step - subsystem: command". The job is
        /// found by name in msdb, and a missing job makes Rows[0] throw.
        /// </summary>
        public override string GetJobDefinition(string jobName)
        {
            string query = string.Format("select job_id from msdb.dbo.sysjobs where name='{0}'", Escape(jobName));
            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            // The job_id value from the first query is placed as a quoted literal. The steps come
            // back in the order the server returns them, since the query has no ORDER BY.
            string stepQuery = string.Format("select step_name, subsystem, command from msdb.dbo.sysjobsteps where job_id = '{0}'", row["job_id"]);
            DataRowCollection rows = CreateDataSet(stepQuery).Tables[0].Rows;

            Func<DataRowCollection, int, IEnumerable<string>> jobstep = (t, len) =>
                Enumerable.Range(0, len).Select(i =>
                    t[i]["step_name"].ToString() + " - " + t[i]["subsystem"].ToString() + ": " + t[i]["command"].ToString());

            return string.Join(Environment.NewLine, jobstep(rows, rows.Count));
        }

        /// <summary>
        /// Shows the query text of each dataset in a report stored in ReportServer. The report's
        /// XML is loaded once to learn its default namespace, and then the server extracts each
        /// dataset's CommandText with XQuery.
        /// </summary>
        public override string GetReportDefinition(string reportName)
        {
            string query = string.Format("select CONVERT(NVARCHAR(MAX),CONVERT(XML,CONVERT(VARBINARY(MAX),Content))) from ReportServer.dbo.Catalog where name='{0}'", Escape(reportName));
            DataRow row = CreateDataSet(query).Tables[0].Rows[0];
            string reportDefinition = row[0].ToString();
            XmlDocument dom = new XmlDocument();
            // With no resolver, loading the report XML does not fetch external DTDs or entities.
            dom.XmlResolver = null;
            dom.LoadXml(reportDefinition);
            // The root element's xmlns attribute is declared as the default namespace in the
            // XQuery so that the /Report/DataSets/DataSet path steps match.
            string ns = dom.DocumentElement.GetAttribute("xmlns");

            // Each DataSet's first Query/CommandText is read as VARCHAR(4000), and DISTINCT
            // collapses datasets that share the same command.
            string commandQuery =
                "WITH XMLNAMESPACES ( DEFAULT '" +
                Escape(ns) +
                "', 'http://schemas.microsoft.com/SQLServer/reporting/reportdesigner' AS rd ) SELECT DISTINCT CommandText = x.value('(Query/CommandText)[1]','VARCHAR(4000)') FROM ( SELECT CONVERT(XML,CONVERT(VARBINARY(MAX),content)) AS reportXML FROM ReportServer.dbo.Catalog WHERE content is not null and type = 2 and name = '" +
                Escape(reportName) +
                "') a CROSS APPLY reportXML.nodes('/Report/DataSets/DataSet') r ( x )";

            DataRowCollection rows = CreateDataSet(commandQuery).Tables[0].Rows;

            Func<DataRowCollection, int, IEnumerable<string>> commandtext = (t, len) =>
                Enumerable.Range(0, len).Select(i => t[i]["CommandText"].ToString());

            // The commands follow a header line with the report name and a blank line, one command
            // per line.
            return "********** " + reportName + " **********" + Environment.NewLine + Environment.NewLine + string.Join(Environment.NewLine, commandtext(rows, rows.Count));
        }

        /// <summary>
        /// Lists a routine's input parameters (is_output = 0), one per line, each with its type,
        /// size, NULL or NOT NULL, and default value. GetExtendedProcedureDefinition uses this list
        /// for the parameter part of CLR scripts.
        /// </summary>
        public string GetParamInfo(string udfName)
        {
            string[] udf_id = udfName.Split('.');
            string schema = udf_id[0];
            string udf = udf_id[1];

            // DataType is the declared type's name, while SystemType is the base type used to
            // choose the size suffix; Length is halved for nchar and nvarchar as in the type
            // queries.
            string query = string.Format(
                "SELECT\n" +
                "param.*,\n" +
                "usrt.name AS [DataType],\n" +
                "ISNULL(baset.name, N'') AS [SystemType],\n" +
                "CAST(CASE WHEN baset.name IN (N'nchar', N'nvarchar') AND param.max_length <> -1 THEN param.max_length/2 ELSE param.max_length END AS int) AS [Length]\n" +
                "FROM\n" +
                "sys.all_objects AS udf\n" +
                "INNER JOIN sys.schemas AS s ON s.schema_id = udf.schema_id\n" +
                "INNER JOIN sys.all_parameters AS param ON (param.is_output = 0) AND (param.object_id=udf.object_id)\n" +
                "LEFT OUTER JOIN sys.types AS usrt ON usrt.user_type_id = param.user_type_id\n" +
                "LEFT OUTER JOIN sys.types AS baset ON (baset.user_type_id = param.system_type_id and baset.user_type_id = baset.system_type_id) or ((baset.system_type_id = param.system_type_id) and (baset.user_type_id = param.user_type_id) and (baset.is_user_defined = 0) and (baset.is_assembly_type = 1)) \n" +
                "WHERE s.name='{0}' AND udf.name='{1}'", Escape(schema), Escape(udf));

            DataRowCollection rows = CreateDataSet(query).Tables[0].Rows;

            Func<DataRowCollection, int, IEnumerable<string>> getParamDefinition = (t, len) =>
                Enumerable.Range(0, len).Select(i =>
                {
                    string size;
                    // The size clause follows the base type. Character and binary types get a
                    // length, with -1 written as max, and decimal and numeric get precision and
                    // scale, e.g. " (10, 2) ".
                    switch (t[i]["SystemType"].ToString())
                    {
                        case "char":
                        case "varchar":
                        case "nchar":
                        case "nvarchar":
                        case "binary":
                        case "varbinary":
                            size = " (" + (t[i]["length"].ToString().Equals("-1") ? "max" : t[i]["length"].ToString()) + ") ";
                            break;
                        case "decimal":
                        case "numeric":
                            size = " (" + t[i]["precision"].ToString().Trim() + ", " + t[i]["scale"].ToString().Trim() + ") ";
                            break;
                        default:
                            size = "";
                            break;
                    }

                    // Parameter Name
                    return "@" + t[i]["name"].ToString().Trim() + " "
                        // Parameter Type
                        + t[i]["DataType"].ToString().ToUpper()
                        // Parameter Length/Precision/Scale
                        + size
                        // Parameter NULL
                        + ((bool)t[i]["Is_Nullable"] ? "NULL" : "NOT NULL")
                        // Parameter Default Value
                        + ((bool)t[i]["has_default_value"] ? "= " + t[i]["default_value"].ToString().Trim() : "");
                });

            // With no input parameters, the result is an empty string.
            return string.Join(Environment.NewLine, getParamDefinition(rows, rows.Count));
        }

        /// <summary>
        /// Rebuilds a CLR routine as CREATE PROCEDURE, FUNCTION or AGGREGATE with EXTERNAL NAME
        /// assembly.class.method. The kind is chosen from the return parameter, the result columns
        /// and whether an assembly method exists.
        /// </summary>
        public override string GetExtendedProcedureDefinition(string procName)
        {
            string[] proc_id = procName.Split('.');
            string schema = proc_id[0];
            string proc = proc_id[1];

            // The output parameter (is_output = 1) supplies the scalar return type and size. When
            // the object has no assembly module, the assembly, class and method come back as empty
            // strings.
            string query = string.Format(
                "SELECT\n" +
                "udf.name AS [Name],\n" +
                "usrt.name AS [DataType],\n" +
                "CAST(CASE WHEN baset.name IN (N'nchar', N'nvarchar') AND ret_param.max_length <> -1 THEN ret_param.max_length/2 ELSE ret_param.max_length END AS int) AS [Length],\n" +
                "CAST(ret_param.precision AS int) AS [NumericPrecision],\n" +
                "CAST(ret_param.scale AS int) AS [NumericScale],\n" +
                "case when amudf.object_id is null then N'' else asmbludf.name end AS [AssemblyName],\n" +
                "case when amudf.object_id is null then N'' else amudf.assembly_class end AS [ClassName],\n" +
                "case when amudf.object_id is null then N'' else amudf.assembly_method end AS [MethodName]\n" +
                "FROM\n" +
                "sys.all_objects AS udf\n" +
                "INNER JOIN sys.schemas AS s ON s.schema_id = udf.schema_id\n" +
                "LEFT OUTER JOIN sys.all_parameters AS ret_param ON ret_param.object_id = udf.object_id and ret_param.is_output = 1\n" +
                "LEFT OUTER JOIN sys.types AS usrt ON usrt.user_type_id = ret_param.user_type_id\n" +
                "LEFT OUTER JOIN sys.types AS baset ON (baset.user_type_id = ret_param.system_type_id and baset.user_type_id = baset.system_type_id) or ((baset.system_type_id = ret_param.system_type_id) and (baset.user_type_id = ret_param.user_type_id) and (baset.is_user_defined = 0) and (baset.is_assembly_type = 1)) \n" +
                "LEFT OUTER JOIN sys.assembly_modules AS amudf ON amudf.object_id = udf.object_id\n" +
                "LEFT OUTER JOIN sys.assemblies AS asmbludf ON asmbludf.assembly_id = amudf.assembly_id\n" +
                "WHERE\n" +
                "s.name='{0}' AND udf.name='{1}'", Escape(schema), Escape(proc));

            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            string pDefinition = GetParamInfo(procName);
            string dataType = row["DataType"].ToString();
            // Columns returned by a table-valued routine, named the way ColumnDefinition expects;
            // a scalar or procedure routine gives no rows.
            DataTable retParams = CreateDataSet(string.Format(
                "SELECT\n" +
                "clmns.name AS col_name,\n" +
                "usrt.name AS col_typename,\n" +
                "CAST(CASE WHEN baset.name IN (N'nchar', N'nvarchar') AND clmns.max_length <> -1 THEN clmns.max_length/2 ELSE clmns.max_length END AS int) AS col_len,\n" +
                "clmns.precision col_prec,\n" +
                "clmns.scale col_scale,\n" +
                "clmns.is_nullable col_null\n" +
                "FROM\n" +
                "sys.all_objects AS udf\n" +
                "INNER JOIN sys.schemas AS s ON s.schema_id = udf.schema_id\n" +
                "INNER JOIN sys.all_columns AS clmns ON clmns.object_id=udf.object_id\n" +
                "LEFT OUTER JOIN sys.types AS usrt ON usrt.user_type_id = clmns.user_type_id\n" +
                "LEFT OUTER JOIN sys.types AS baset ON (baset.user_type_id = clmns.system_type_id and baset.user_type_id = baset.system_type_id) or ((baset.system_type_id = clmns.system_type_id) and (baset.user_type_id = clmns.user_type_id) and (baset.is_user_defined = 0) and (baset.is_assembly_type = 1)) \n" +
                "WHERE\n" +
                "s.name='{0}' AND udf.name='{1}'", Escape(schema), Escape(proc))).Tables[0];
            string assembly = row["AssemblyName"].ToString();
            string classname = row["ClassName"].ToString();
            string methodname = row["MethodName"].ToString();
            string length = row["Length"].ToString();
            string numericPrecision = row["NumericPrecision"].ToString();
            string numericScale = row["NumericScale"].ToString();
            string udfType;
            // No assembly method gives AGGREGATE. No return type and no result columns give
            // PROCEDURE. Anything else is a FUNCTION.
            if (string.IsNullOrWhiteSpace(methodname))
                udfType = "AGGREGATE";
            else if (string.IsNullOrWhiteSpace(dataType) && retParams.Rows.Count == 0)
                udfType = "PROCEDURE";
            else
                udfType = "FUNCTION";
            string returnClause;
            // A scalar return gets a size suffix from its type, e.g. nvarchar with Length -1 gives
            // "(max)"; a table return becomes TABLE (...) from its columns.
            if (retParams.Rows.Count == 0)
            {
                switch (dataType)
                {
                    case "decimal":
                    case "numeric":
                        returnClause = "(" + numericPrecision + ", " + numericScale + ")";
                        break;
                    case "char":
                    case "nchar":
                    case "varchar":
                    case "nvarchar":
                    case "binary":
                    case "varbinary":
                        returnClause = "(" + (length.Equals("-1") ? "max" : length) + ")";
                        break;
                    default:
                        returnClause = "";
                        break;
                }
            }
            else
            {
                returnClause = ComposeTableFunction(retParams);
            }
            string returns =
                string.Equals(udfType, "PROCEDURE")
                    ? ""
                    : Environment.NewLine + "RETURNS " + dataType + " " + returnClause;
            string fullname = assembly + "." + classname + (string.IsNullOrWhiteSpace(methodname) ? "" : "." + methodname);
            // Functions and aggregates wrap their parameters in parentheses; procedures list them
            // bare.
            string parameters = (string.Equals(udfType, "PROCEDURE") ? "" : "(") + pDefinition + (string.Equals(udfType, "PROCEDURE") ? "" : ")");
            string ret = "CREATE " + udfType + " " + procName + Environment.NewLine + parameters + returns + Environment.NewLine;
            // For example: "CREATE FUNCTION dbo.f\n(...)\nRETURNS nvarchar (100)\nWITH EXECUTE AS
            // CALLER AS EXTERNAL NAME Asm.Cls.Meth". Aggregates omit the WITH clause and the
            // method part.
            string result = string.Equals(udfType, "AGGREGATE") ? "" : "WITH EXECUTE AS CALLER AS ";
            return ret + result + "EXTERNAL NAME " + fullname;
        }

        /// <summary>
        /// Rebuilds a CLR DML trigger from its table, its AFTER or INSTEAD OF setting, its events
        /// and its assembly method. The trigger must be "schema.trigger", and the query must return
        /// a row, or Rows[0] throws.
        /// </summary>
        public override string GetExtendedTriggerDefinition(string triggerName)
        {
            string[] trigger_id = triggerName.Split('.');
            string schema = trigger_id[0];
            string trigger = trigger_id[1];

            // Each event flag is 1 when a sys.trigger_events row of that type exists for the
            // trigger, since ISNULL turns the missing join into 0 before the bit cast.
            string query = string.Format(
                "SELECT\n" +
                "tr.name AS [Name],\n" +
                "tbl.name AS [TableName],\n" +
                "case when amtr.object_id is null then N'' else asmbltr.name end AS [AssemblyName],\n" +
                "case when amtr.object_id is null then N'' else amtr.assembly_class end AS [ClassName],\n" +
                "case when amtr.object_id is null then N'' else amtr.assembly_method end AS [MethodName],\n" +
                "trr.is_instead_of_trigger AS [InsteadOf],\n" +
                "CAST(ISNULL(tei.object_id,0) AS bit) AS [Insert],\n" +
                "CAST(ISNULL(teu.object_id,0) AS bit) AS [Update],\n" +
                "CAST(ISNULL(ted.object_id,0) AS bit) AS [Delete]\n" +
                "FROM\n" +
                "sys.tables AS tbl\n" +
                "INNER JOIN sys.objects AS tr ON tr.parent_object_id=tbl.object_id\n" +
                "INNER JOIN sys.schemas AS s ON s.schema_id = tr.schema_id\n" +
                "LEFT OUTER JOIN sys.assembly_modules AS amtr ON amtr.object_id = tr.object_id\n" +
                "LEFT OUTER JOIN sys.assemblies AS asmbltr ON asmbltr.assembly_id = amtr.assembly_id\n" +
                "INNER JOIN sys.triggers AS trr ON trr.object_id = tr.object_id\n" +
                "LEFT OUTER JOIN sys.trigger_events AS tei ON tei.object_id = tr.object_id and tei.type=1\n" +
                "LEFT OUTER JOIN sys.trigger_events AS teu ON teu.object_id = tr.object_id and teu.type=2\n" +
                "LEFT OUTER JOIN sys.trigger_events AS ted ON ted.object_id = tr.object_id and ted.type=3\n" +
                "WHERE\n" +
                "s.name = '{0}' AND tr.name='{1}'", Escape(schema), Escape(trigger));

            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            string createStr = "CREATE TRIGGER " + triggerName + " ON " + row["TableName"].ToString() + " WITH EXECUTE AS CALLER ";
            // The flag is accepted as either "1" or "True", so both numeric and boolean text forms
            // count as INSTEAD OF.
            string insteadof =
                row["InsteadOf"].ToString().Equals("1") || row["InsteadOf"].ToString().Equals("True")
                    ? "INSTEAD OF "
                    : "AFTER ";
            string triggerEvent;
            // Only one event is written, checked in the order INSERT, UPDATE, DELETE. When none is
            // set, the text ?????? stands in its place.
            if (row["Insert"].ToString().Equals("True"))
                triggerEvent = "INSERT";
            else if (row["Update"].ToString().Equals("True"))
                triggerEvent = "UPDATE";
            else if (row["Delete"].ToString().Equals("True"))
                triggerEvent = "DELETE";
            else
                triggerEvent = "??????";
            string assembly = row["AssemblyName"].ToString();
            string classname = row["ClassName"].ToString();
            string methodname = row["MethodName"].ToString();
            // The external name is assembly.class.method, with no brackets added.
            string externalname = Environment.NewLine + "AS EXTERNAL NAME " + assembly + "." + classname + "." + methodname;
            return createStr + insteadof + triggerEvent + externalname;
        }

        /// <summary>
        /// Rebuilds CREATE MESSAGE TYPE from sys.service_message_types. Validation code X gives
        /// WELL_FORMED_XML, E gives EMPTY, and any other code gives NONE.
        /// </summary>
        public string GetServiceMessageTypeDefinition(string serviceMessageTypeName)
        {
            string query = "SELECT name, validation FROM sys.service_message_types WHERE name = '" + Escape(serviceMessageTypeName) + "'";

            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            string validation = row["validation"].ToString().Trim();

            string validationClause;
            switch (validation)
            {
                case "X":
                    validationClause = "WELL_FORMED_XML";
                    break;
                case "E":
                    validationClause = "EMPTY";
                    break;
                default:
                    validationClause = "NONE";
                    break;
            }

            return "CREATE MESSAGE TYPE [" + serviceMessageTypeName + "] VALIDATION " + validationClause;
        }

        /// <summary>
        /// Rebuilds CREATE CONTRACT with one line for each message type the contract uses, each
        /// with its SENT BY side.
        /// </summary>
        public string GetServiceContractDefinition(string serviceContractName)
        {
            string query =
                "SELECT c.name, t.name as message_type_name, u.is_sent_by_initiator, u.is_sent_by_target " +
                "FROM sys.service_contracts AS c" +
                " INNER JOIN sys.service_contract_message_usages AS u ON u.service_contract_id = c.service_contract_id" +
                "\tINNER JOIN sys.service_message_types AS t ON t.message_type_id = u.message_type_id " +
                "WHERE c.name = '" + Escape(serviceContractName) + "'";

            DataRowCollection rows = CreateDataSet(query).Tables[0].Rows;

            Func<DataRowCollection, int, IEnumerable<string>> usinglist = (t, len) =>
                Enumerable.Range(0, len).Select(i =>
                {
                    bool byInitiator = (bool)t[i]["is_sent_by_initiator"];
                    bool byTarget = (bool)t[i]["is_sent_by_target"];
                    string initiatorTarget;
                    // Initiator only gives SENT BY INITIATOR, both sides give SENT BY ANY, target
                    // only gives SENT BY TARGET, and neither writes no SENT BY clause.
                    if (byInitiator && !byTarget)
                        initiatorTarget = " SENT BY INITIATOR";
                    else if (byInitiator && byTarget)
                        initiatorTarget = " SENT BY ANY";
                    else if (!byInitiator && byTarget)
                        initiatorTarget = " SENT BY TARGET";
                    else
                        initiatorTarget = "";
                    return "\t[" + t[i]["message_type_name"].ToString() + "] " + initiatorTarget;
                });

            // Lines are joined with a comma and a new line; a contract with no usages gives
            // "CREATE CONTRACT [name] ()".
            return "CREATE CONTRACT [" + serviceContractName + "] (" + string.Join("," + Environment.NewLine, usinglist(rows, rows.Count)) + ")";
        }

        /// <summary>
        /// Rebuilds CREATE QUEUE for a "schema.queue" name. The whole dotted name is placed inside
        /// one pair of brackets in the output.
        /// </summary>
        public string GetServiceQueueDefinition(string serviceQueueName)
        {
            string[] queueParts = serviceQueueName.Split('.');
            string schema = queueParts[0];
            string queue = queueParts[1];

            // The LEFT JOIN to sys.sysusers gives a null user_name when no user matches the
            // queue's execute-as principal.
            string query =
                "SELECT q.name, max_readers, activation_procedure, u.name AS user_name, is_activation_enabled, " +
                "is_receive_enabled, is_enqueue_enabled, is_retention_enabled, is_poison_message_handling_enabled " +
                "FROM sys.service_queues AS q " +
                "INNER JOIN sys.schemas AS s ON s.schema_id = q.schema_id " +
                "LEFT OUTER JOIN sys.sysusers AS u ON u.uid = q.execute_as_principal_id " +
                "WHERE s.name = '" + Escape(schema) + "' AND q.name = '" + Escape(queue) + "'";

            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            short maxReaders = (short)row["max_readers"];
            string activationProcedure = row["activation_procedure"].ToString().Trim();
            object executeAs = row["user_name"];
            bool isActivationEnabled = (bool)row["is_activation_enabled"];
            bool isReceiveEnabled = (bool)row["is_receive_enabled"];
            bool isEnqueueEnabled = (bool)row["is_enqueue_enabled"];
            bool isRetentionEnabled = (bool)row["is_retention_enabled"];
            bool isPoisonMessageHandlingEnabled = (bool)row["is_poison_message_handling_enabled"];

            // The ACTIVATION clause is written only when that user name was found; then status,
            // procedure, reader count and EXECUTE AS are all included.
            string performance =
                executeAs is DBNull
                    ? ""
                    : ", ACTIVATION (STATUS = " +
                      (isActivationEnabled ? "ON" : "OFF") +
                      ", PROCEDURE_NAME = " + activationProcedure +
                      ", MAX_QUEUE_READERS = " + maxReaders.ToString() +
                      ", EXECUTE AS N'" + executeAs.ToString().Trim() + "')";

            // STATUS is ON when either receive or enqueue is enabled, and ON [PRIMARY] is always
            // appended.
            return "CREATE QUEUE [" + serviceQueueName + "] WITH STATUS = " + (isReceiveEnabled || isEnqueueEnabled ? "ON" : "OFF") +
                   ", RETENTION = " + (isRetentionEnabled ? "ON" : "OFF") + performance + ", POISON_MESSAGE_HANDLING (STATUS = " + (isPoisonMessageHandlingEnabled ? "ON" : "OFF") + ") ON [PRIMARY]";
        }

        /// <summary>
        /// Rebuilds CREATE SERVICE with its queue and contracts. The query returns one row per
        /// contract, or a single row with null contract columns when the service has none.
        /// </summary>
        public string GetServiceDefinition(string serviceName)
        {
            string query = "SELECT s.name, q.name AS queue_name, c.name AS contract_name FROM sys.services AS s " +
                           "INNER JOIN sys.service_queue_usages AS U ON u.service_id = s.service_id " +
                           "INNER JOIN sys.service_queues AS q ON q.object_id = u.service_queue_id " +
                           "LEFT OUTER JOIN sys.service_contract_usages AS cu ON cu.service_id = u.service_id " +
                           "LEFT OUTER JOIN sys.service_contracts AS c ON c.service_contract_id = cu.service_contract_id " +
                           "WHERE s.name = '" + Escape(serviceName) + "'";

            DataRowCollection rows = CreateDataSet(query).Tables[0].Rows;

            // The queue is read from the first row; a service with no queue usage row makes this
            // throw.
            string queue = rows[0]["queue_name"].ToString().Trim();
            Func<DataRowCollection, int, IEnumerable<string>> contractlist = (t, len) =>
                Enumerable.Range(0, len).Select(i => "[" + t[i]["contract_name"].ToString() + "]");

            // A null contract in the first row means no contracts, so the list is left out.
            // Otherwise every row's contract is bracketed and joined with a comma and a new line.
            return "CREATE SERVICE [" + serviceName + "] ON QUEUE " + queue +
                   (rows[0]["contract_name"] is DBNull
                       ? ""
                       : " (" + string.Join("," + Environment.NewLine, contractlist(rows, rows.Count)) + ")");
        }

        /// <summary>
        /// Rebuilds CREATE ROUTE, writing only the options that are not null.
        /// </summary>
        public string GetServiceRouteDefinition(string serviceRouteName)
        {
            // The lifetime is read as the number of seconds from now to the route's expiry, so a
            // route that is already expired gives a negative number.
            string query = "SELECT name, remote_service_name, broker_instance, datediff(second, getutcdate(), lifetime) AS lifetime, address, mirror_address " +
                           "FROM sys.routes WHERE name = '" + Escape(serviceRouteName) + "'";

            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            object remoteService = row["remote_service_name"];
            object brokerInstance = row["broker_instance"];
            object lifetime = row["lifetime"];
            object address = row["address"];
            object mirrorAddress = row["mirror_address"];

            string remoteServiceClause =
                remoteService is DBNull
                    ? ""
                    : "SERVICE_NAME = N'" + remoteService.ToString().Trim() + "', ";

            string brokerInstanceClause =
                brokerInstance is DBNull
                    ? ""
                    : "BROKER_INSTANCE = N'" + brokerInstance.ToString().Trim() + "', ";

            string liftimeClause =
                row["lifetime"] is DBNull
                    ? ""
                    : "LIFETIME = " + lifetime.ToString() + ", ";

            string addressClause =
                address is DBNull
                    ? ""
                    : "ADDRESS = N'" + address.ToString().Trim() + "', ";

            string mirrorAddressClause =
                mirrorAddress is DBNull
                    ? ""
                    : "MIRROR_ADDRESS = N'" + mirrorAddress.ToString().Trim() + "'";

            // Each clause but the mirror address ends in ", ", which the last clause written drops.
            return "CREATE ROUTE [" + serviceRouteName + "] WITH " + (remoteServiceClause + brokerInstanceClause + liftimeClause + addressClause + mirrorAddressClause).TrimEnd(',', ' ');
        }

        /// <summary>
        /// Rebuilds CREATE REMOTE SERVICE BINDING with its remote service, user and anonymous
        /// setting. The INNER JOIN means a binding whose principal has no sys.sysusers row returns
        /// nothing, and Rows[0] throws.
        /// </summary>
        public string GetRemoteServiceBinding(string remoteServiceBindingName)
        {
            string query = "SELECT b.name, u.name AS user_name, remote_service_name, is_anonymous_on FROM sys.remote_service_bindings AS b " +
                           "INNER JOIN sys.sysusers AS u ON u.uid = b.principal_id " +
                           "WHERE b.name = '" + Escape(remoteServiceBindingName) + "'";

            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            string remoteService = row["remote_service_name"].ToString().Trim();
            string executeAs = row["user_name"].ToString().Trim();
            bool isAnonymous = (bool)row["is_anonymous_on"];

            return "CREATE REMOTE SERVICE BINDING [" + remoteServiceBindingName + "] TO SERVICE N'" + remoteService + "' WITH USER = [" + executeAs + "],  ANONYMOUS = " + (isAnonymous ? "ON" : "OFF");
        }

        /// <summary>
        /// Rebuilds CREATE BROKER PRIORITY. Contract, local service and remote service clauses
        /// appear only when their values are not null, each on its own indented line ending in ",
        /// ".
        /// </summary>
        public string GetBrokerPriority(string brokerPriorityName)
        {
            string query = "SELECT cp.name, c.name AS contract_name, s.name AS service_name, remote_service_name, priority FROM sys.conversation_priorities AS cp " +
                           "LEFT OUTER JOIN sys.service_contracts AS c ON c.service_contract_id = cp.service_contract_id " +
                           "LEFT OUTER JOIN sys.services AS s ON s.service_id = cp.local_service_id " +
                           "WHERE cp.name = '" + Escape(brokerPriorityName) + "'";

            DataRow row = CreateDataSet(query).Tables[0].Rows[0];

            object remote_service_name = row["remote_service_name"];
            object service_name = row["service_name"];
            object contract_name = row["contract_name"];

            string remoteServiceClause =
                remote_service_name is DBNull
                    ? ""
                    : "\n  REMOTE_SERVICE_NAME = N'" + remote_service_name.ToString().Trim() + "', ";

            string localServiceClause =
                service_name is DBNull
                    ? ""
                    : "\n  LOCAL_SERVICE_NAME = N'" + service_name.ToString().Trim() + "', ";

            string contractClause =
                contract_name is DBNull
                    ? ""
                    : "\n  CONTRACT_NAME = N'" + contract_name.ToString().Trim() + "', ";

            // The cast needs priority to arrive as a tinyint value.
            byte priority = (byte)row["priority"];

            // For example: "CREATE BROKER PRIORITY [p] FOR CONVERSATION SET(\n  CONTRACT_NAME =
            // N'c', \n  PRIORITY_LEVEL = 5)".
            return "CREATE BROKER PRIORITY [" + brokerPriorityName + "] FOR CONVERSATION SET(" + contractClause + localServiceClause + remoteServiceClause + "\n  PRIORITY_LEVEL = " + priority.ToString() + ")";
        }
    }
}
