/*
 * Builds MySQL connection strings, opens the connection, and answers MetadataFinder's searches and
 * script requests from INFORMATION_SCHEMA, always limited to the current database(). Each search
 * method collects one select for each requested kind, and Search unions and filters them against
 * the single pattern from SearchParameters. Key scripts come from one grouped query, KeyScript.
 * GetDefColumns uses it to feed Compose, and the primary and foreign key definitions use it too;
 * KeyClause writes each key's clause in both places. Parameterised queries use the parameter names
 * "name" or "search", with the placeholder that Marker produces for the same name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using Microsoft.FSharp.Collections;
using MySqlConnector;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds MySQL and MariaDB objects of the connected database through INFORMATION_SCHEMA and
    /// writes their scripts from it. A primary key is always named PRIMARY there, so a primary key
    /// goes by its table's name.
    /// </summary>
    [Serializable]
    public class MySqlMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// A server such as "db1:3307" splits into host db1 and port 3307, and a null server yields
        /// an empty host.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The Server field may end in ":port".
            string[] hostPort = (server ?? "").Split(':');
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Server"] = hostPort[0];
                // ODBC takes the port text unchanged, and the key is left out when the server has
                // no colon.
                if (hostPort.Length > 1)
                    odbc["Port"] = hostPort[1];
                odbc["Database"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // A null database, user or password becomes an empty string.
            var builder = new MySqlConnectionStringBuilder { Server = hostPort[0], Database = database ?? "", UserID = user ?? "", Password = password ?? "" };
            // The dialog asks for a connection string while the port is being typed.
            if (hostPort.Length > 1 && uint.TryParse(hostPort[1], out uint port))
                builder.Port = port;
            return builder.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // The .NET route opens a MySqlConnection straight into the shared _connection. Every
            // other route is left to the base class.
            if (connectionType.IsNET)
            {
                _connection = new MySqlConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private IEnumerable<DataRow> Rows(string query, string name)
        {
            // The single parameter is named "name", so any query run here must use Marker("name")
            // as its placeholder.
            return CreateDataSet(query, Parameter("name", name)).Tables[0].Rows.Cast<DataRow>();
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // Lists every schema name in information_schema.schemata, in name order.
            return ListModule.OfSeq(CreateDataSet("select schema_name from information_schema.schemata order by schema_name").Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // "Cust" becomes "%Cust%" when the search is case-sensitive and "%cust%" otherwise.
            // The parameter is named "search" to match the Marker("search") that Search writes.
            return new[] { Parameter("search", "%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        /// <summary>
        /// The union of the parts for the kinds asked for, filtered on column; no part finds nothing.
        /// </summary>
        private string Search(IEnumerable<string> parts, string column, bool caseSensitive)
        {
            List<string> list = parts.ToList();
            // With no parts, the dual query returns name and type columns and no rows. A
            // case-sensitive search puts binary before the column so like compares bytes and case
            // counts. Otherwise the column is lowered to match the lowered pattern. distinct
            // removes rows repeated across parts.
            return list.Count == 0
                ? "select null as name, null as type from dual where false"
                : "select distinct name, type from (" + string.Join(" union all ", list) + ") as objects where " +
                  (caseSensitive ? "binary " + column : "lower(" + column + ")") + " like " + Marker("search") + " order by type, name";
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            var parts = new List<string>();
            // routine_type already reads PROCEDURE or FUNCTION. statistics has one row per index
            // column, which Search's distinct folds into one. Indexes named PRIMARY are left out,
            // and primary keys are listed under their table's name.
            if (types.Contains(ObjectType.TABLE))
                parts.Add("select table_name as name, 'TABLE' as type from information_schema.tables where table_schema = database() and table_type = 'BASE TABLE'");
            if (types.Contains(ObjectType.VIEW))
                parts.Add("select table_name as name, 'VIEW' as type from information_schema.views where table_schema = database()");
            if (types.Contains(ObjectType.PROCEDURE))
                parts.Add("select routine_name as name, routine_type as type from information_schema.routines where routine_schema = database() and routine_type = 'PROCEDURE'");
            if (types.Contains(ObjectType.FUNCTION))
                parts.Add("select routine_name as name, routine_type as type from information_schema.routines where routine_schema = database() and routine_type = 'FUNCTION'");
            if (types.Contains(ObjectType.TRIGGER))
                parts.Add("select trigger_name as name, 'TRIGGER' as type from information_schema.triggers where trigger_schema = database()");
            if (types.Contains(ObjectType.INDEX))
                parts.Add("select index_name as name, 'INDEX' as type from information_schema.statistics where table_schema = database() and index_name <> 'PRIMARY'");
            if (types.Contains(ObjectType.PRIMARY_KEY))
                parts.Add("select table_name as name, constraint_type as type from information_schema.table_constraints where constraint_schema = database() and constraint_type = 'PRIMARY KEY'");
            if (types.Contains(ObjectType.FOREIGN_KEY))
                parts.Add("select constraint_name as name, constraint_type as type from information_schema.table_constraints where constraint_schema = database() and constraint_type = 'FOREIGN KEY'");
            return Search(parts, "name", caseSensitive);
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            var parts = new List<string>();
            // Views, procedures, functions and triggers are matched on their stored body text.
            if (types.Contains(ObjectType.VIEW))
                parts.Add("select table_name as name, 'VIEW' as type, view_definition as body from information_schema.views where table_schema = database()");
            if (types.Contains(ObjectType.PROCEDURE))
                parts.Add("select routine_name as name, routine_type as type, routine_definition as body from information_schema.routines where routine_schema = database() and routine_type = 'PROCEDURE'");
            if (types.Contains(ObjectType.FUNCTION))
                parts.Add("select routine_name as name, routine_type as type, routine_definition as body from information_schema.routines where routine_schema = database() and routine_type = 'FUNCTION'");
            if (types.Contains(ObjectType.TRIGGER))
                parts.Add("select trigger_name as name, 'TRIGGER' as type, action_statement as body from information_schema.triggers where trigger_schema = database()");
            return Search(parts, "body", caseSensitive);
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // The second part covers key columns. A primary key reports its table's name, matching
            // GenerateNameScript and GetPrimaryKeyDefinition. Any other key reports its constraint
            // name, with its constraint_type as the type.
            return Search(new[]
            {
                "select c.table_name as name, 'TABLE' as type, c.column_name from information_schema.columns c join information_schema.tables t on t.table_schema = c.table_schema and t.table_name = c.table_name where c.table_schema = database() and t.table_type = 'BASE TABLE'",
                "select case t.constraint_type when 'PRIMARY KEY' then k.table_name else k.constraint_name end as name, t.constraint_type as type, k.column_name from information_schema.key_column_usage k join information_schema.table_constraints t on t.constraint_schema = k.constraint_schema and t.table_name = k.table_name and t.constraint_name = k.constraint_name where k.constraint_schema = database()"
            }, "column_name", caseSensitive);
        }

        /// <summary>
        /// One row for each key that the filter on table_constraints t picks, its columns joined.
        /// </summary>
        private string KeyScript(string filter)
        {
            // filter is a column expression compared with the name parameter, for example
            // "t.table_name" for all keys of one table. The group by gives one row per constraint,
            // and group_concat joins its columns in ordinal_position order. The left join leaves
            // update_rule and delete_rule null for keys that are not foreign. field() sorts
            // primary keys first, then unique, then foreign keys; a type outside the list gets 0
            // and sorts ahead of them.
            return "select t.constraint_type, t.constraint_name, t.table_name, group_concat(k.column_name order by k.ordinal_position separator ', ') as columns," +
                   " k.referenced_table_name, group_concat(k.referenced_column_name order by k.ordinal_position separator ', ') as referenced_columns, r.update_rule, r.delete_rule" +
                   " from information_schema.table_constraints t join information_schema.key_column_usage k on k.constraint_schema = t.constraint_schema and k.table_name = t.table_name and k.constraint_name = t.constraint_name" +
                   " left join information_schema.referential_constraints r on r.constraint_schema = t.constraint_schema and r.table_name = t.table_name and r.constraint_name = t.constraint_name" +
                   " where t.constraint_schema = database() and " + filter + " = " + Marker("name") +
                   " group by t.constraint_type, t.constraint_name, t.table_name, k.referenced_table_name, r.update_rule, r.delete_rule" +
                   " order by field(t.constraint_type, 'PRIMARY KEY', 'UNIQUE', 'FOREIGN KEY'), t.constraint_name";
        }

        private static string KeyClause(DataRow key)
        {
            // Example: foreign key fk_cust on customer_id, referring to customers(id), with delete
            // rule CASCADE and update rule RESTRICT gives "CONSTRAINT fk_cust FOREIGN KEY
            // (customer_id) REFERENCES customers (id) ON DELETE CASCADE ON UPDATE RESTRICT". A
            // primary key is written without a name. Other kinds, such as UNIQUE, become
            // "CONSTRAINT name type (columns)".
            switch (key["constraint_type"].ToString())
            {
                case "PRIMARY KEY":
                    return "PRIMARY KEY (" + key["columns"] + ")";
                case "FOREIGN KEY":
                    return "CONSTRAINT " + key["constraint_name"] + " FOREIGN KEY (" + key["columns"] + ") REFERENCES " + key["referenced_table_name"] + " (" + key["referenced_columns"] + ")" +
                           " ON DELETE " + key["delete_rule"] + " ON UPDATE " + key["update_rule"];
                default:
                    return "CONSTRAINT " + key["constraint_name"] + " " + key["constraint_type"] + " (" + key["columns"] + ")";
            }
        }

        private string KeyDefinition(string filter, string name)
        {
            // Writes one ALTER TABLE statement per key row, joined by newlines. No matching row
            // gives an empty string.
            return string.Join("\n", Rows(KeyScript(filter), name).Select(k => "ALTER TABLE " + k["table_name"] + " ADD " + KeyClause(k) + ";"));
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // column_type already holds the full type with its size, such as varchar(50) or int
            // unsigned, so Compose adds no size.
            DataTable fields = CreateDataSet("select column_name, column_type, is_nullable, extra from information_schema.columns where table_schema = database() and table_name = " + Marker("name") + " order by ordinal_position", Parameter("name", name)).Tables[0];
            DataTable keys = CreateDataSet(KeyScript("t.table_name"), Parameter("name", name)).Tables[0];
            // The join to table_constraints limits the check constraints to this schema and table.
            DataTable checks = CreateDataSet("select c.constraint_name, c.check_clause from information_schema.check_constraints c join information_schema.table_constraints t on t.constraint_schema = c.constraint_schema and t.constraint_name = c.constraint_name" +
                " where t.constraint_type = 'CHECK' and t.constraint_schema = database() and t.table_name = " + Marker("name") + " order by c.constraint_name", Parameter("name", name)).Tables[0];
            return ListModule.OfArray(new[] { fields, keys, checks });
        }

        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Example: a row (id, int, NO, auto_increment) becomes "id int NOT NULL
            // AUTO_INCREMENT". Column lines come first, then key clauses in KeyScript order, then
            // checks.
            IEnumerable<string> lines = fields.Rows.Cast<DataRow>()
                .Select(f => f["column_name"] + " " + f["column_type"] + (f["is_nullable"].ToString() == "YES" ? "" : " NOT NULL") + (f["extra"].ToString().Length > 0 ? " " + f["extra"].ToString().ToUpper() : ""))
                .Concat(keys.Rows.Cast<DataRow>().Select(KeyClause))
                .Concat(checks.Rows.Cast<DataRow>().Select(c => "CONSTRAINT " + c["constraint_name"] + " CHECK (" + c["check_clause"] + ")"));
            // Unlike the key and index scripts, no terminating semicolon is added.
            return "CREATE TABLE " + tablename + " (\n\t" + string.Join(",\n\t", lines) + "\n)";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            string marker = Marker("name");
            string query;
            // Any kind other than a view or trigger takes the routine branch, which uses FUNCTION
            // for functions and PROCEDURE otherwise. That query rebuilds the header from
            // parameters. ordinal_position > 0 skips the row holding a function's return value, a
            // mode such as IN is written only for procedures, ifnull gives "()" when there are no
            // parameters, and functions add RETURNS and their type. Example: procedure p with
            // parameter IN a int gives "CREATE PROCEDURE p(IN a int)", then a newline and its
            // body.
            if (objtype.IsView)
                query = "select concat('CREATE VIEW ', table_name, ' AS', char(10), view_definition, ';') from information_schema.views where table_schema = database() and table_name = " + marker;
            else if (objtype.IsTrigger)
                query = "select concat('CREATE TRIGGER ', trigger_name, ' ', action_timing, ' ', event_manipulation, ' ON ', event_object_table, ' FOR EACH ROW', char(10), action_statement, ';') from information_schema.triggers where trigger_schema = database() and trigger_name = " + marker;
            else
                query = "select concat('CREATE ', r.routine_type, ' ', r.routine_name, '(', ifnull((select group_concat(concat_ws(' ', case when r.routine_type = 'PROCEDURE' then p.parameter_mode end, p.parameter_name, p.dtd_identifier) order by p.ordinal_position separator ', ')" +
                        " from information_schema.parameters p where p.specific_schema = r.routine_schema and p.specific_name = r.specific_name and p.ordinal_position > 0), ''), ')'," +
                        " case when r.routine_type = 'FUNCTION' then concat(' RETURNS ', r.dtd_identifier) else '' end, char(10), r.routine_definition, ';')" +
                        " from information_schema.routines r where r.routine_schema = database() and r.routine_type = '" + (objtype.IsFunction ? "FUNCTION" : "PROCEDURE") + "' and r.routine_name = " + marker;
            // Each row's text gets a trailing newline, and a name that matches nothing gives an
            // empty list.
            return ListModule.OfSeq(Rows(query, name).Select(r => r[0].ToString() + "\n"));
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            // A primary key is looked up by its table's name, the name GenerateNameScript lists it
            // under.
            return KeyDefinition("t.constraint_type = 'PRIMARY KEY' and t.table_name", constraintName);
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            // A foreign key is looked up by its own constraint name.
            return KeyDefinition("t.constraint_type = 'FOREIGN KEY' and t.constraint_name", constraintName);
        }

        public override string GetIndexDefinition(string constraintName)
        {
            // non_unique = 0 adds UNIQUE, and the columns follow seq_in_index. Grouping on
            // table_name too gives one statement for each table that has an index of this name,
            // and these are joined by newlines.
            return string.Join("\n", Rows("select concat('CREATE ', case when non_unique = 0 then 'UNIQUE ' else '' end, 'INDEX ', index_name, ' ON ', table_name, ' (', group_concat(column_name order by seq_in_index separator ', '), ');')" +
                " from information_schema.statistics where table_schema = database() and index_name = " + Marker("name") + " group by table_name, index_name, non_unique", constraintName).Select(r => r[0].ToString()));
        }
    }
}
