/*
 * Builds connection strings and connects to PostgreSQL through Npgsql or ODBC, then produces the
 * search queries and object scripts for the base MetadataFinder from information_schema, the
 * pg_catalog tables and the server's pg_get_*def functions. EstablishConnection has to come first:
 * it opens _connection and records the connected database name in the database field. Name, body
 * and column searches are query texts that carry a named search marker, and SearchParameters
 * supplies its value as a %-wrapped LIKE pattern. Lookups by name bind the object name to a 'name'
 * marker, either through FirstColumn or directly in GetDefColumns, whose three tables Compose
 * turns into a CREATE TABLE.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using App.Scripting;
using Microsoft.FSharp.Collections;
using Npgsql;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds PostgreSQL objects through INFORMATION_SCHEMA and shows their scripts from the
    /// server's own pg_get_...def functions. Names are bare object names of the connected
    /// database.
    /// </summary>
    [Serializable]
    public class PostgreSqlMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The connected database, which the catalog queries filter on.
        /// </summary>
        internal string database;

        /// <summary>
        /// The ODBC path sets the driver and the Server, Database, Uid and Pwd keys. The Npgsql
        /// path uses the builder's typed properties; with sspi set it turns on integrated security
        /// and writes neither user nor password.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Server"] = server;
                odbc["Database"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            var builder = new NpgsqlConnectionStringBuilder { Host = server, Database = database };
            if (sspi)
                builder.IntegratedSecurity = true;
            else
            {
                builder.Username = user;
                builder.Password = password;
            }
            return builder.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsNET)
            {
                _connection = new NpgsqlConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
            // Read back from the open connection on both paths, so the field holds the database
            // the server actually connected to rather than the argument.
            this.database = _connection.Database;
        }

        /// <summary>
        /// The first column of each row of a script that takes the object's name.
        /// </summary>
        private FSharpList<string> FirstColumn(string query, string name)
        {
            // The object name is bound to the 'name' marker. The collector gets the row count and
            // an empty list as its starting accumulator.
            DataTable table = CreateDataSet(query, Parameter("name", name)).Tables[0];
            return new SqlQueryBuilders.FirstColumnCollector(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // Template databases such as template0 and template1 are left out, and the names come
            // back sorted.
            DataTable table = CreateDataSet("select datname from pg_database where not datistemplate order by datname").Tables[0];
            return new SqlQueryBuilders.FirstColumnCollector(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // Wraps the text in % so LIKE finds it anywhere in the name. Case-insensitive searches
            // are lowered here to match the lower(...) the queries put on the column. Example:
            // 'Ord', not case sensitive, becomes '%ord%'.
            return new[] { Parameter("search", "%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // filter closes the derived table that the parts open and applies the single LIKE. It
            // is also the list's seed, so a list of length 1 means the builder added no part.
            string filter = ") as objects where " + (caseSensitive ? "name" : "lower(name)") + " like " + Marker("search") + " order by type, name";
            // The parts are joined with no separator. In the fallback, one typed-null row goes
            // through the same filter; a null name never satisfies LIKE, so the query runs but
            // returns no rows, still with name and type columns.
            FSharpList<string> parts = new SqlQueryBuilders.CatalogQueryBuilder { @this = this, types = types, startQuery = filter }
                .Invoke(types.Length, FSharpList<string>.Cons(filter, FSharpList<string>.Empty));
            // Kinds that PostgreSQL doesn't have add no part; with none left nothing is found.
            return parts.Length == 1
                ? "select name, type from (select null::text as name, null::text as type" + filter
                : "select distinct name, type from (" + string.Join("", parts);
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The builder starts from an empty list, so an empty result means none of the
            // asked-for kinds has a body to search. 'where false' then gives an empty result with
            // the same two columns.
            FSharpList<string> parts = new SqlQueryBuilders.ObjectSearchQueryBuilder(types, searchStr, caseSensitive).Invoke(types.Length, FSharpList<string>.Empty);
            return parts.IsEmpty
                ? "select null as name, null as type where false"
                : "select distinct name, type from (" + string.Join("", parts) + ") as objects order by type, name";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Column-name search over two sources. Columns of base tables outside the system
            // schemas are listed as TABLE, and key columns are listed under their constraint's
            // name with constraint_type (PRIMARY KEY, FOREIGN KEY or UNIQUE) as the type. distinct
            // folds several matching columns into one row, and order by 2, 1 sorts by type, then
            // name.
            return "select distinct name, type from (select c.table_name as name, 'TABLE' as type, c.column_name from information_schema.columns c join information_schema.tables t on t.table_schema = c.table_schema and t.table_name = c.table_name" +
                   " where t.table_type = 'BASE TABLE' and c.table_schema not in ('pg_catalog', 'information_schema')" +
                   " union all select k.constraint_name, t.constraint_type, k.column_name from information_schema.key_column_usage k join information_schema.table_constraints t on t.constraint_schema = k.constraint_schema and t.constraint_name = k.constraint_name" +
                   ") as columns where " + (caseSensitive ? "column_name" : "lower(column_name)") + " like " + Marker("search") + " order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            string marker = Marker("name");
            // Columns come in ordinal order, aliased to the names that Compose hands on to
            // ColumnDefinitionFormatter, with nullable as 1 or 0. The match is on table_name alone
            // across all non-system schemas.
            DataTable fields = CreateDataSet("select column_name, data_type as type_name, character_maximum_length as length, numeric_precision as precision, numeric_scale as scale, case when is_nullable = 'YES' then 1 else 0 end as nullable" +
                " from information_schema.columns where table_schema not in ('pg_catalog', 'information_schema') and table_name = " + marker + " order by ordinal_position", Parameter("name", name)).Tables[0];
            // A shared prefix ending in 'c.contype ' so that each query below supplies its own
            // contype test. Each row is already a finished 'CONSTRAINT name definition' line.
            string constraints = "select 'CONSTRAINT ' || c.conname || ' ' || pg_get_constraintdef(c.oid) from pg_constraint c join pg_class r on r.oid = c.conrelid where r.relname = " + marker + " and c.contype ";
            // The primary key comes first, then unique keys, then foreign keys, each group ordered
            // by constraint name.
            DataTable keys = CreateDataSet(constraints + "in ('p', 'u', 'f') order by case c.contype when 'p' then 0 when 'u' then 1 else 2 end, c.conname", Parameter("name", name)).Tables[0];
            DataTable checks = CreateDataSet(constraints + "= 'c' order by c.conname", Parameter("name", name)).Tables[0];
            // The order fields, keys, checks matches the parameter order of Compose.
            return ListModule.OfArray(new[] { fields, keys, checks });
        }

        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            FSharpList<string> columns = new SqlQueryBuilders.RowDefinitionAccumulator(new SqlQueryBuilders.ColumnDefinitionFormatter(fields)).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // The checks are collected into an empty list, and that list seeds the collection of
            // keys, so one list holds both kinds of constraint lines.
            FSharpList<string> constraints = new SqlQueryBuilders.FirstColumnCollector(keys).Invoke(keys.Rows.Count, new SqlQueryBuilders.FirstColumnCollector(checks).Invoke(checks.Rows.Count, FSharpList<string>.Empty));
            // Every column line ends in a comma; the last line of the list drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns) + string.Concat(constraints.Select(c => "\n\t" + c + ","))).TrimEnd(',') + "\n)";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            string marker = Marker("name");
            // Covers plain and materialized views (relkind 'v' and 'm'). chr(10) starts the
            // pretty-printed body on the line after the header.
            if (objtype.IsView)
                return FirstColumn("select 'CREATE OR REPLACE VIEW ' || c.relname || ' AS' || chr(10) || pg_get_viewdef(c.oid, true) from pg_class c where c.relkind in ('v', 'm') and c.relname = " + marker, name);
            // Internal triggers, such as those that implement foreign keys, are skipped. Each
            // definition ends in ';' and a newline, so same-named triggers on several tables read
            // as separate statements.
            if (objtype.IsTrigger)
                return FirstColumn("select pg_get_triggerdef(t.oid, true) || ';' || chr(10) from pg_trigger t where not t.tgisinternal and t.tgname = " + marker, name);
            // Functions and procedures; each overload is a script of its own.
            return FirstColumn("select pg_get_functiondef(p.oid) || ';' || chr(10) from pg_proc p where p.proname = " + marker, name);
        }

        /// <summary>
        /// Primary and foreign keys share this text. Casting conrelid to regclass prints the table
        /// name, schema-qualified when its schema is not on the search path. A constraint name used
        /// on several tables gives one ALTER TABLE line per table.
        /// </summary>
        private string ConstraintDefinition(string constraintName)
        {
            return string.Join("\n", FirstColumn("select 'ALTER TABLE ' || c.conrelid::regclass || ' ADD CONSTRAINT ' || c.conname || ' ' || pg_get_constraintdef(c.oid) || ';' from pg_constraint c where c.conname = " + Marker("name"), constraintName));
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            return ConstraintDefinition(constraintName);
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            return ConstraintDefinition(constraintName);
        }

        public override string GetIndexDefinition(string constraintName)
        {
            // pg_indexes already holds the complete CREATE INDEX statement in indexdef, so only a
            // ';' is added.
            return string.Join("\n", FirstColumn("select indexdef || ';' from pg_indexes where indexname = " + Marker("name"), constraintName));
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // Rebuilds the statement from pg_sequences, schema-qualified, with CYCLE or NO CYCLE
            // taken from the cycle flag. Cache size and ownership are not part of the text.
            return string.Join("\n", FirstColumn("select 'CREATE SEQUENCE ' || schemaname || '.' || sequencename || ' AS ' || data_type || ' INCREMENT BY ' || increment_by || ' MINVALUE ' || min_value || ' MAXVALUE ' || max_value || ' START WITH ' || start_value || case when cycle then ' CYCLE' else ' NO CYCLE' end || ';' from pg_sequences where sequencename = " + Marker("name"), sequenceName));
        }
    }
}
