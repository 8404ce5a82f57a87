using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using Microsoft.FSharp.Collections;
using Mono.Data.Sqlite;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the tables, views, indexes and triggers of a SQLite database file in its catalog,
    /// sqlite_master, and shows the CREATE text stored there. Keys have no names of their own in
    /// SQLite, so a table's primary key and its foreign keys go by the table's name.
    /// </summary>
    [Serializable]
    public class SqliteMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// Only the file path goes into either connection string.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Database"] = database;
                return odbc.ConnectionString;
            }
            // A missing file is an error rather than a new, empty database.
            return new SqliteConnectionStringBuilder { DataSource = database, FailIfMissing = true }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsNET)
            {
                _connection = new SqliteConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
            // SQLite reads the file on the first statement: a file that is no database fails here.
            CreateDataSet("select count(*) from sqlite_master");
        }

        private IEnumerable<DataRow> Rows(string query, string name)
        {
            // The name is bound to the 'name' marker, and the rows of the first result table are
            // returned.
            return CreateDataSet(query, Parameter("name", name)).Tables[0].Rows.Cast<DataRow>();
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // No % is added because Search tests with instr, which finds the text anywhere; the
            // text is only lowered when case is ignored.
            return new[] { Parameter("search", caseSensitive ? search : search.ToLower()) };
        }

        /// <summary>
        /// The union of the parts for the kinds asked for, filtered on column; no part finds nothing.
        /// </summary>
        private string Search(IEnumerable<string> parts, string column, bool caseSensitive)
        {
            List<string> list = parts.ToList();
            // instr returns the 1-based position of the text, or 0. Example: 'ord' gives 1 in
            // 'orders' and 4 in 'records', so both match. The empty fallback, 'where 0', is false
            // in SQLite and returns no rows.
            return list.Count == 0
                ? "select null as name, null as type where 0"
                : "select distinct name, type from (" + string.Join(" union all ", list) + ") where instr(" +
                  (caseSensitive ? column : "lower(" + column + ")") + ", " + Marker("search") + ") > 0 order by type, name";
        }

        /// <summary>
        /// The catalog rows of the given kinds, leaving out SQLite's own objects.
        /// </summary>
        private static string Catalog(FSharpList<ObjectType> types, string columns, params ObjectType[] kinds)
        {
            // Kinds that are in types are compared with sqlite_master's type column by their
            // lowered text, and upper(type) turns them back into TABLE, VIEW and so on. The result
            // is null when no kind remains, and callers filter nulls out. The '!' escape makes the
            // underscore literal, so only names starting with 'sqlite_' are dropped.
            string[] names = kinds.Where(types.Contains).Select(k => "'" + k.ToString().ToLower() + "'").ToArray();
            return names.Length == 0 ? null : "select name, upper(type) as type, " + columns + " from sqlite_master where type in (" + string.Join(", ", names) + ") and name not like 'sqlite!_%' escape '!'";
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // Every part has a third column, null here, so the union's parts have the same width.
            var parts = new List<string> { Catalog(types, "null", ObjectType.TABLE, ObjectType.VIEW, ObjectType.INDEX, ObjectType.TRIGGER) };
            // Lists a table under its own name when at least one of its columns belongs to the
            // primary key.
            if (types.Contains(ObjectType.PRIMARY_KEY))
                parts.Add("select name, 'PRIMARY KEY' as type, null from sqlite_master m where type = 'table' and exists (select 1 from pragma_table_info(m.name) where pk > 0)");
            // Lists a table under its own name when it has any foreign key.
            if (types.Contains(ObjectType.FOREIGN_KEY))
                parts.Add("select name, 'FOREIGN KEY' as type, null from sqlite_master m where type = 'table' and exists (select 1 from pragma_foreign_key_list(m.name))");
            return Search(parts.Where(p => p != null), "name", caseSensitive);
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // Only views and triggers are searched by their stored sql, aliased body.
            return Search(new[] { Catalog(types, "sql as body", ObjectType.VIEW, ObjectType.TRIGGER) }.Where(p => p != null), "body", caseSensitive);
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Matches column names. Table columns are listed under their table, primary key
            // columns as PRIMARY KEY, and foreign key source columns as FOREIGN KEY, each under
            // its table's name. "from" is quoted because it is a keyword.
            return Search(new[]
            {
                "select m.name, 'TABLE' as type, p.name as column_name from sqlite_master m join pragma_table_info(m.name) p where m.type = 'table' and m.name not like 'sqlite!_%' escape '!'",
                "select m.name, 'PRIMARY KEY', p.name from sqlite_master m join pragma_table_info(m.name) p where m.type = 'table' and p.pk > 0",
                "select m.name, 'FOREIGN KEY', f.\"from\" from sqlite_master m join pragma_foreign_key_list(m.name) f where m.type = 'table'"
            }, "column_name", caseSensitive);
        }

        /// <summary>
        /// The stored CREATE text of a catalog object.
        /// </summary>
        private FSharpList<string> StoredSql(string name)
        {
            // A name matches whatever kind of object carries it. Automatic indexes store no sql,
            // so null || ';' stays null and the row reads as an empty string.
            return ListModule.OfSeq(Rows("select sql || ';' from sqlite_master where name = " + Marker("name"), name).Select(r => r[0].ToString()));
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // Returns a one-element list whose table holds the stored CREATE TABLE text of the
            // named table.
            return FSharpList<DataTable>.Cons(CreateDataSet("select sql || ';' from sqlite_master where type = 'table' and name = " + Marker("name"), Parameter("name", name)).Tables[0], FSharpList<DataTable>.Empty);
        }

        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Joins the stored text rows with newlines as they are; no statement is assembled
            // here.
            return string.Join("\n", fields.Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            return StoredSql(name);
        }

        public override string GetIndexDefinition(string constraintName)
        {
            return string.Join("\n", StoredSql(constraintName));
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            // pk is each column's 1-based place in the key, so ordering by pk keeps key order; for
            // example, columns a (pk 1) and b (pk 2) give 'PRIMARY KEY (a, b)'. having count(*) >
            // 0 means a table without a key returns no row instead of one null row.
            return string.Join("\n", Rows("select 'PRIMARY KEY (' || group_concat(name, ', ') || ')' from (select name from pragma_table_info(" + Marker("name") + ") where pk > 0 order by pk) having count(*) > 0", constraintName).Select(r => r[0].ToString()));
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            return string.Join(",\n", Rows("select 'FOREIGN KEY (' || group_concat(\"from\", ', ') || ') REFERENCES ' || \"table\" || ' (' || group_concat(\"to\", ', ') || ') ON UPDATE ' || on_update || ' ON DELETE ' || on_delete" +
                " from (select * from pragma_foreign_key_list(" + Marker("name") + ") order by id, seq) group by id order by id", constraintName).Select(r => r[0].ToString()));
        }
    }
}
