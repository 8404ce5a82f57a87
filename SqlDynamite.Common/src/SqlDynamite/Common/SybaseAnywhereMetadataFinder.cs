/*
 * Connects to SQL Anywhere, with SAConnection for the .NET type and the base class otherwise, and
 * writes the SQL used to search and script its objects. The search scripts read dbo.sysobjects and
 * dbo.syscomments and add rows from SYS catalog tables. Each holds one "?" marker, filled by
 * SearchParameters. Definition queries take the object name through Table or FirstColumn. The
 * ScriptGenerator closures turn the type list into SQL conditions and result rows into string
 * lists. A type code of 'F' is shown as FUNCTION.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using App.DataAccess;
using iAnywhere.Data.SQLAnywhere;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the objects of a SQL Anywhere or SAP IQ database through its Transact-SQL views
    /// (dbo.sysobjects, dbo.syscomments) and the SYS catalog, with the ScriptGenerator closures.
    /// </summary>
    [Serializable]
    public class SybaseAnywhereMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The database file chosen with Select DB, and the server that runs it when one is given.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // In the ODBC branch, Host is written only when a server is given, while DatabaseFile,
            // Uid and Pwd are always set.
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                if (!string.IsNullOrEmpty(server))
                    odbc["Host"] = server;
                odbc["DatabaseFile"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // The .NET branch uses the keys UserID and Password, and null values become empty
            // strings.
            var builder = new DbConnectionStringBuilder();
            if (!string.IsNullOrEmpty(server))
                builder["Host"] = server;
            builder["DatabaseFile"] = database ?? "";
            builder["UserID"] = user ?? "";
            builder["Password"] = password ?? "";
            return builder.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // Only the .NET type opens an SAConnection into the shared _connection; every other
            // type goes to the base class.
            if (connectionType.IsNET)
            {
                _connection = new SAConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        /// <summary>
        /// Each query passed here has a single "?" marker, which the name fills. The first result
        /// table is returned.
        /// </summary>
        private DataTable Table(string query, string name)
        {
            return CreateDataSet(query, Parameter(name)).Tables[0];
        }

        /// <summary>
        /// The rows go to ScriptGenerator.ColumnNameCollector, started with the row count and an
        /// empty list, and its list is returned as it stands.
        /// </summary>
        private FSharpList<string> FirstColumn(string query, string name)
        {
            DataTable table = Table(query, name);
            return new ScriptGenerator.ColumnNameCollector(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        /// <summary>
        /// Pairs with Like. A case-insensitive search for "Cust" becomes "%cust%" and is compared
        /// with lower(name). Any % or _ the user types acts as a wildcard.
        /// </summary>
        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        private static string Like(string column, bool caseSensitive)
        {
            // Like("name", false) gives "lower(name) like ?".
            return (caseSensitive ? column : "lower(" + column + ")") + " like ?";
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // Starts from the false condition "1 = 0", so when no type conditions are appended
            // this part selects no rows.
            string objects = "select name, type from dbo.sysobjects where (1 = 0" + string.Concat(new ScriptGenerator.TypeConditionBuilder(types).Invoke(types.Length, FSharpList<string>.Empty)) + ")";
            // Sequences, user types and events are not in sysobjects. Each is added as a union
            // branch with a fixed type label, only when its kind is in the list.
            if (ListModule.Exists(new ScriptGenerator.IsSequenceType(), types))
                objects += " union all select sequence_name, 'SEQUENCE' from SYS.SYSSEQUENCE";
            if (ListModule.Exists(new ScriptGenerator.IsUserType(), types))
                objects += " union all select type_name, 'TYPE' from SYS.SYSUSERTYPE";
            if (ListModule.Exists(new ScriptGenerator.IsJobObject(), types))
                objects += " union all select event_name, 'JOB' from SYS.SYSEVENT";
            // Here a function's type is F, which other servers give a foreign key.
            return "select name, case trim(type) when 'F' then 'FUNCTION' else type end as type from (" + objects + ") as objects where " + Like("name", caseSensitive) + " order by 2, 1";
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // "in (null" keeps the list valid when no type codes follow, and then it matches
            // nothing. distinct keeps one row per object when several of its syscomments rows
            // match.
            return "select distinct o.name, case trim(o.type) when 'F' then 'FUNCTION' else o.type end as type from dbo.sysobjects o join dbo.syscomments c on c.id = o.id where o.type in (null" +
                   string.Concat(new ScriptGenerator.TypeCodeListBuilder(types).Invoke(types.Length, FSharpList<string>.Empty)) + ") and " + Like("c.text", caseSensitive) + " order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Finds base tables (table_type 1) created by the current user that have a matching
            // column name. Each table is listed once, as TABLE.
            return "select distinct t.table_name as name, 'TABLE' as type from SYS.SYSTAB t join SYS.SYSTABCOL c on c.table_id = t.table_id where t.table_type = 1 and t.creator = user_id() and " + Like("c.column_name", caseSensitive) + " order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // Returns one table of columns in column_id order, with each column's domain name
            // aliased as ss_type_name.
            return FSharpList<DataTable>.Cons(Table("select c.column_name, d.domain_name as ss_type_name, c.width, c.scale, c.nulls, c.column_type, c.\"default\" from SYS.SYSTABCOL c join SYS.SYSTAB t on t.table_id = c.table_id" +
                                                    " join SYS.SYSDOMAIN d on d.domain_id = c.domain_id where t.table_name = ? order by c.column_id", name), FSharpList<DataTable>.Empty);
        }

        /// <summary>
        /// CREATE TABLE from the closure's column lines.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // The script is built only from the rows of fields. Each becomes a column line through
            // DefinitionListBuilder and ColumnDefinitionFormatter.
            FSharpList<string> columns = new ScriptGenerator.DefinitionListBuilder(fields, new ScriptGenerator.ColumnDefinitionFormatter()).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // Every line ends in a comma; the last one drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns)).TrimEnd(',') + "\n)";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // Views are found by table name and triggers by trigger name. Any other kind is read
            // from SYSPROCEDURE by proc_name. The result holds one string per matching row.
            if (objtype.IsView)
                return FirstColumn("select v.view_def from SYS.SYSVIEW v join SYS.SYSTAB t on t.object_id = v.view_object_id where t.table_name = ?", name);
            if (objtype.IsTrigger)
                return FirstColumn("select trigger_defn from SYS.SYSTRIGGER where trigger_name = ?", name);
            return FirstColumn("select proc_defn from SYS.SYSPROCEDURE where proc_name = ?", name);
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // The statement is assembled in SQL. Matching rows are joined by newlines, so a name
            // with no match gives an empty string.
            return string.Join("\n", FirstColumn("select 'CREATE SEQUENCE ' || sequence_name || ' START WITH ' || start_with || ' INCREMENT BY ' || increment_by || ' MINVALUE ' || min_value || ' MAXVALUE ' || max_value || ';' from SYS.SYSSEQUENCE where sequence_name = ?", sequenceName));
        }

        /// <summary>
        /// A primary key, unique constraint or foreign key, by its constraint or index name, with
        /// the columns of its index and, for a foreign key, the table and columns it refers to.
        /// </summary>
        private string KeyDefinition(string constraintName)
        {
            // A column-list template. {0} names the table whose columns are looked up and {1} the
            // SYSIDXCOL column that holds the column number. list() joins the names in ic.sequence
            // order. It is filled once for the index's own columns and once, for a foreign key,
            // for the referenced table's columns.
            const string columns = "(select list(col.column_name, ', ' order by ic.sequence) from SYS.SYSIDXCOL ic join SYS.SYSTABCOL col on col.table_id = {0} and col.column_id = ic.{1} where ic.table_id = i.table_id and ic.index_id = i.index_id)";
            // The name may match either the constraint name or the index name. The left joins keep
            // primary and unique keys, whose primary_table and primary_columns then come back
            // null.
            DataTable keys = Table("select c.constraint_name, c.constraint_type, t.table_name, " + string.Format(columns, "ic.table_id", "column_id") + " as columns, p.table_name as primary_table, " + string.Format(columns, "f.primary_table_id", "primary_column_id") + " as primary_columns" +
                                   " from SYS.SYSCONSTRAINT c join SYS.SYSIDX i on i.object_id = c.ref_object_id join SYS.SYSTAB t on t.table_id = i.table_id left join SYS.SYSFKEY f on f.foreign_table_id = i.table_id and f.foreign_index_id = i.index_id" +
                                   " left join SYS.SYSTAB p on p.table_id = f.primary_table_id where ? in (c.constraint_name, i.index_name)", constraintName);
            // Type P gives PRIMARY KEY, U gives UNIQUE, and any other type gives FOREIGN KEY.
            // REFERENCES is added only when primary_table is not null, for example "ALTER TABLE
            // orders ADD CONSTRAINT fk_c FOREIGN KEY (cust_id) REFERENCES customers (id);".
            return string.Join("\n", keys.Rows.Cast<DataRow>().Select(k => "ALTER TABLE " + k["table_name"] + " ADD CONSTRAINT " + k["constraint_name"] + " " +
                (k["constraint_type"].ToString() == "P" ? "PRIMARY KEY" : k["constraint_type"].ToString() == "U" ? "UNIQUE" : "FOREIGN KEY") + " (" + k["columns"] + ")" +
                (k["primary_table"] is DBNull ? "" : " REFERENCES " + k["primary_table"] + " (" + k["primary_columns"] + ")") + ";"));
        }

        /// <summary>
        /// Primary keys, foreign keys and indexes all go through KeyDefinition, so any name it
        /// matches scripts the same way.
        /// </summary>
        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            return KeyDefinition(constraintName);
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            return KeyDefinition(constraintName);
        }

        public override string GetIndexDefinition(string constraintName)
        {
            return KeyDefinition(constraintName);
        }

        public override string GetTypeDefinition(string typeName)
        {
            // Builds a CREATE DOMAIN statement. nulls 'N' adds NOT NULL, 'Y' adds NULL, and any
            // other value adds nothing.
            return string.Join("\n", FirstColumn("select 'CREATE DOMAIN ' || type_name || ' ' || base_type_str || case nulls when 'N' then ' NOT NULL' when 'Y' then ' NULL' else '' end ||" +
                                                 " coalesce(' DEFAULT ' || \"default\", '') || coalesce(' CHECK (' || \"check\" || ')', '') || ';' from SYS.SYSUSERTYPE where type_name = ?", typeName));
        }

        public override string GetJobDefinition(string jobName)
        {
            // Returns the event's source text, with matching rows joined by newlines.
            return string.Join("\n", FirstColumn("select source from SYS.SYSEVENT where event_name = ?", jobName));
        }
    }
}
