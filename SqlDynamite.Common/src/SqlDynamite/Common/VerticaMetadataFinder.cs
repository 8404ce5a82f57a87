/*
 * Connects to Vertica through VerticaConnection or the base class, and writes the SQL that
 * searches and scripts objects from the V_CATALOG tables. Objects are named "schema.name", and
 * definition queries split that name to fill two "?" markers, schema first. The CatalogScripts
 * closures assemble the name and body search queries from the type list and gather result rows
 * into string lists. GetDefColumns returns the column table and the constraint table that Compose
 * turns into a CREATE TABLE statement.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using App.DataAccess;
using Microsoft.FSharp.Collections;
using Vertica.Data.VerticaClient;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds Vertica objects in V_CATALOG through the CatalogScripts closures; names are
    /// "schema.name".
    /// </summary>
    [Serializable]
    public class VerticaMetadataFinder : MetadataFinder
    {
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The Server field may end in ":port".
            string[] hostPort = (server ?? "").Split(':');
            // "vhost:5434" gives host vhost and port 5434, while "vhost" alone gives port 5433.
            string port = hostPort.Length > 1 ? hostPort[1] : "5433";
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                // The ODBC branch uses the key Servername, and the .NET branch uses Host and User.
                odbc["Servername"] = hostPort[0];
                odbc["Port"] = port;
                odbc["Database"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            return new DbConnectionStringBuilder { { "Host", hostPort[0] }, { "Port", port }, { "Database", database ?? "" }, { "User", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // Only the .NET type opens a VerticaConnection into the shared _connection.
            if (connectionType.IsNET)
            {
                _connection = new VerticaConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        /// <summary>
        /// The first column of a query on a "schema.name" object, whose parts fill its two markers.
        /// </summary>
        private FSharpList<string> FirstColumn(string query, string name)
        {
            // Splits at the first dot, so "public.orders" gives "public" and "orders". The name
            // must contain a dot, or parts[1] throws.
            string[] parts = name.Split(new[] { '.' }, 2);
            DataTable table = CreateDataSet(query, Parameter(parts[0]), Parameter(parts[1])).Tables[0];
            return new CatalogScripts.ColumnNameAccumulator(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // A case-insensitive search for "Ord" becomes "%ord%", matched against lower(name) in
            // the outer filter.
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        protected override DbParameter[] BodyParameters(string search, bool caseSensitive)
        {
            // The body search gets no parameters. GetNameByTextColumns passes the search text to
            // its query builder directly.
            return new DbParameter[0];
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // Database names come from the first column through ColumnNameAccumulator.
            DataTable table = CreateDataSet("select database_name from V_CATALOG.DATABASES").Tables[0];
            return new CatalogScripts.ColumnNameAccumulator(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        /// <summary>
        /// Returns no rows but has name and type columns, so it can stand wherever a search query
        /// is expected.
        /// </summary>
        private const string Nothing = "select null as name, null as type where false";

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The filter closes the derived table that the final return opens with "(", and it
            // holds the single "?" marker.
            string filter = ") as objects where " + (caseSensitive ? "name" : "lower(name)") + " like ? order by 2, 1";
            // The builder starts from a list holding only the filter.
            FSharpList<string> parts = new CatalogScripts.ObjectListQueryBuilder(types, filter).Invoke(types.Length, FSharpList<string>.Cons(filter, FSharpList<string>.Empty));
            // A length of 1 means no type added a branch. The empty Nothing query then takes the
            // filter, so the "?" marker still has a place for the search parameter.
            return "select distinct name, type from (" + (parts.Length == 1 ? Nothing + filter : string.Concat(parts));
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            FSharpList<string> parts = new CatalogScripts.ObjectSearchQueryBuilder(types, searchStr, caseSensitive).Invoke(types.Length, FSharpList<string>.Empty);
            // With no branches, the Nothing query is returned, which has no marker and no rows.
            return parts.IsEmpty ? Nothing : string.Concat(parts) + " order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Matches both table columns and the columns of primary and foreign keys. Tables are
            // named "schema.table" and constraints "schema.constraint", with 'p' labelled PRIMARY
            // KEY and 'f' labelled FOREIGN KEY.
            return "select distinct name, type from (select c.table_schema || '.' || c.table_name as name, 'TABLE' as type, c.column_name from V_CATALOG.COLUMNS c" +
                   " union all select table_schema || '.' || constraint_name, case constraint_type when 'p' then 'PRIMARY KEY' else 'FOREIGN KEY' end, column_name from V_CATALOG.CONSTRAINT_COLUMNS where constraint_type in ('p', 'f'))" +
                   " as columns where " + (caseSensitive ? "column_name" : "lower(column_name)") + " like ? order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            string[] parts = name.Split(new[] { '.' }, 2);
            // Columns come in ordinal_position order, with their catalog names aliased for the
            // formatter that Compose uses.
            DataTable fields = CreateDataSet("select column_name, data_type as type_name, character_maximum_length as length, numeric_precision as precision, numeric_scale as scale, is_nullable as nullable," +
                " column_default as COLUMN_DEFAULT, is_identity as IS_IDENTITY from V_CATALOG.COLUMNS where table_schema = ? and table_name = ? order by ordinal_position", Parameter(parts[0]), Parameter(parts[1])).Tables[0];
            // Each constraint becomes one clause row, with its columns joined by listagg.
            // REFERENCES is added only when the group has a reference table. Ordering by type
            // descending puts unique keys ('u') first, then primary ('p'), then foreign ('f').
            DataTable keys = CreateDataSet("select 'CONSTRAINT ' || constraint_name || case constraint_type when 'p' then ' PRIMARY KEY (' when 'u' then ' UNIQUE (' else ' FOREIGN KEY (' end || listagg(column_name) || ')'" +
                " || case when max(reference_table_name) is null then '' else ' REFERENCES ' || max(reference_table_schema) || '.' || max(reference_table_name) || ' (' || listagg(reference_column_name) || ')' end" +
                " from V_CATALOG.CONSTRAINT_COLUMNS where constraint_type in ('p', 'u', 'f') and table_schema = ? and table_name = ? group by constraint_name, constraint_type order by constraint_type desc, constraint_name",
                Parameter(parts[0]), Parameter(parts[1])).Tables[0];
            // The column table comes first and the constraint table second.
            return ListModule.OfArray(new[] { fields, keys });
        }

        /// <summary>
        /// CREATE TABLE from the closure's column lines and the constraint clauses.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            FSharpList<string> columns = new CatalogScripts.ColumnDefinitionAccumulator(fields, new CatalogScripts.ColumnDefinitionFormatter()).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // Every line ends in a comma; the last one drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns) + string.Concat(keys.Rows.Cast<DataRow>().Select(k => "\n\t" + k[0] + ","))).TrimEnd(',') + "\n);";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // Views, functions and procedures each build their full CREATE statement in SQL. Any
            // kind other than a view or function is read as a procedure.
            if (objtype.IsView)
                return FirstColumn("select 'CREATE VIEW ' || table_schema || '.' || table_name || ' AS ' || view_definition || ';' from V_CATALOG.VIEWS where table_schema = ? and table_name = ?", name);
            if (objtype.IsFunction)
                return FirstColumn("select 'CREATE FUNCTION ' || schema_name || '.' || function_name || '(' || function_argument_type || ') RETURN ' || function_return_type || ' AS ' || function_definition || ';' from V_CATALOG.USER_FUNCTIONS where schema_name = ? and function_name = ?", name);
            return FirstColumn("select 'CREATE PROCEDURE ' || schema_name || '.' || procedure_name || '(' || procedure_argument_types || ') AS ''' || procedure_name || ''' LANGUAGE ''' || procedure_type || ''';' from V_CATALOG.USER_PROCEDURES where schema_name = ? and procedure_name = ?", name);
        }

        private string KeyDefinition(string constraintName)
        {
            // The constraint name must be "schema.constraint". Its rows are grouped into one ALTER
            // TABLE statement, where type 'p' gives PRIMARY KEY and any other type gives FOREIGN
            // KEY.
            return string.Join("\n", FirstColumn("select 'ALTER TABLE ' || table_schema || '.' || table_name || ' ADD CONSTRAINT ' || constraint_name || case constraint_type when 'p' then ' PRIMARY KEY (' else ' FOREIGN KEY (' end || listagg(column_name) || ')'" +
                " || case when max(reference_table_name) is null then '' else ' REFERENCES ' || max(reference_table_schema) || '.' || max(reference_table_name) || ' (' || listagg(reference_column_name) || ')' end || ';'" +
                " from V_CATALOG.CONSTRAINT_COLUMNS where table_schema = ? and constraint_name = ? group by table_schema, table_name, constraint_name, constraint_type", constraintName));
        }

        /// <summary>
        /// Primary and foreign keys share KeyDefinition.
        /// </summary>
        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            return KeyDefinition(constraintName);
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            return KeyDefinition(constraintName);
        }

        /// <summary>
        /// Vertica's types are its own, with no CREATE script: a type is written as a column takes
        /// it, with the parameters it is created with.
        /// </summary>
        public override string GetTypeDefinition(string typeName)
        {
            // The type name is used whole, not split. Null or empty creation parameters give the
            // bare name; otherwise the parameters follow in parentheses.
            DataTable table = CreateDataSet("select type_name || case when coalesce(creation_parameters, '') = '' then '' else '(' || creation_parameters || ')' end from V_CATALOG.TYPES where type_name = ?", Parameter(typeName)).Tables[0];
            return string.Join("\n", new CatalogScripts.ColumnNameAccumulator(table).Invoke(table.Rows.Count, FSharpList<string>.Empty));
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // The sequence's START value is taken from current_value, and allow_cycle chooses
            // CYCLE or NO CYCLE.
            return string.Join("\n", FirstColumn("select 'CREATE SEQUENCE ' || sequence_schema || '.' || sequence_name || ' INCREMENT BY ' || increment_by || ' MINVALUE ' || minimum || ' MAXVALUE ' || maximum || ' START ' || current_value ||" +
                " case when allow_cycle then ' CYCLE' else ' NO CYCLE' end || ';' from V_CATALOG.SEQUENCES where sequence_schema = ? and sequence_name = ?", sequenceName));
        }
    }
}
