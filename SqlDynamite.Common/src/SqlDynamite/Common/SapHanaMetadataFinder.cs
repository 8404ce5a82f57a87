/*
 * Connects to SAP HANA through its .NET provider or ODBC and builds search queries and scripts
 * from the SYS catalog views, limited to CURRENT_SCHEMA everywhere except the database list. For
 * searches, Parts picks one query per requested kind, and Search unions them under a single LIKE
 * on a positional ? marker, whose value comes from SearchParameters. Single-object lookups go
 * through FirstColumn, which binds the name to the query's one ? marker. Views, procedures,
 * functions and triggers are shown from their stored DEFINITION text, while tables, indexes, keys,
 * synonyms and sequences are assembled from catalog rows, either in SQL with STRING_AGG or in
 * Compose.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using Microsoft.FSharp.Collections;
using Sap.Data.Hana;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the objects of the current schema of an SAP HANA database in its SYS views.
    /// </summary>
    [Serializable]
    public class SapHanaMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The ODBC path uses HANA's ServerNode and DatabaseName keys. The .NET path writes Server,
        /// DatabaseName, UserName and Password into a generic builder.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["ServerNode"] = server;
                odbc["DatabaseName"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // Each null becomes an empty string before it goes into the builder. sspi plays no
            // part, so user and password are always written.
            return new DbConnectionStringBuilder { { "Server", server ?? "" }, { "DatabaseName", database ?? "" }, { "UserName", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsNET)
            {
                _connection = new HanaConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        /// <summary>
        /// Binds name as the query's one parameter for its ? marker and yields the first column of
        /// each row as text.
        /// </summary>
        private IEnumerable<string> FirstColumn(string query, string name)
        {
            return CreateDataSet(query, Parameter(name)).Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString());
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // Example: 'Ord', not case sensitive, becomes '%ord%'. This matches the lower(column)
            // that Search applies when case is ignored.
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // Lists the databases of the whole system from SYS.M_DATABASES, sorted by name, rather
            // than schemas.
            return ListModule.OfSeq(CreateDataSet("select DATABASE_NAME from SYS.M_DATABASES order by 1").Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        private static string Search(IEnumerable<string> parts, string column, bool caseSensitive)
        {
            // Materialized once so that the empty check and the join work on the same parts.
            List<string> list = parts.ToList();
            // With no parts, a select from DUMMY, HANA's one-row table, with 1 = 0 returns no rows
            // but keeps the name and type columns. Otherwise the parts are joined with union all
            // and filtered once on column; order by 2, 1 sorts by type, then name. Each query has
            // exactly one ?, which fits the single search parameter.
            return list.Count == 0
                ? "select null as name, null as type from DUMMY where 1 = 0"
                : "select distinct name, type from (" + string.Join(" union all ", list) + ") where " + (caseSensitive ? column : "lower(" + column + ")") + " like ? order by 2, 1";
        }

        /// <summary>
        /// The parts for the kinds asked for, each a query on a SYS view kept to the current schema.
        /// </summary>
        private static IEnumerable<string> Parts(FSharpList<ObjectType> types, params Tuple<ObjectType, string>[] kinds)
        {
            // Kinds keep the order they are given and are dropped when not in types. The schema
            // test is appended with 'and' when the part's text already contains ' where ',
            // otherwise with 'where'. Example: the PRIMARY KEY part ends "IS_PRIMARY_KEY = 'TRUE'
            // and SCHEMA_NAME = CURRENT_SCHEMA", while the TABLE part just gains "where
            // SCHEMA_NAME = CURRENT_SCHEMA".
            return kinds.Where(k => types.Contains(k.Item1)).Select(k => k.Item2 + (k.Item2.Contains(" where ") ? " and" : " where") + " SCHEMA_NAME = CURRENT_SCHEMA");
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The key views have one row per key column, so those two parts select distinct to
            // list each constraint once.
            return Search(Parts(types,
                Tuple.Create(ObjectType.TABLE, "select TABLE_NAME as name, 'TABLE' as type from SYS.TABLES"),
                Tuple.Create(ObjectType.VIEW, "select VIEW_NAME as name, 'VIEW' as type from SYS.VIEWS"),
                Tuple.Create(ObjectType.PROCEDURE, "select PROCEDURE_NAME as name, 'PROCEDURE' as type from SYS.PROCEDURES"),
                Tuple.Create(ObjectType.FUNCTION, "select FUNCTION_NAME as name, 'FUNCTION' as type from SYS.FUNCTIONS"),
                Tuple.Create(ObjectType.TRIGGER, "select TRIGGER_NAME as name, 'TRIGGER' as type from SYS.TRIGGERS"),
                Tuple.Create(ObjectType.INDEX, "select INDEX_NAME as name, 'INDEX' as type from SYS.INDEXES"),
                Tuple.Create(ObjectType.SEQUENCE, "select SEQUENCE_NAME as name, 'SEQUENCE' as type from SYS.SEQUENCES"),
                Tuple.Create(ObjectType.SYNONYM, "select SYNONYM_NAME as name, 'SYNONYM' as type from SYS.SYNONYMS"),
                Tuple.Create(ObjectType.PRIMARY_KEY, "select distinct CONSTRAINT_NAME as name, 'PRIMARY KEY' as type from SYS.CONSTRAINTS where IS_PRIMARY_KEY = 'TRUE'"),
                Tuple.Create(ObjectType.FOREIGN_KEY, "select distinct CONSTRAINT_NAME as name, 'FOREIGN KEY' as type from SYS.REFERENTIAL_CONSTRAINTS")), "name", caseSensitive);
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // Only kinds with a stored DEFINITION can be searched by body. Tables, indexes,
            // sequences and the rest add no part even when asked for.
            return Search(Parts(types,
                Tuple.Create(ObjectType.VIEW, "select VIEW_NAME as name, 'VIEW' as type, DEFINITION as body from SYS.VIEWS"),
                Tuple.Create(ObjectType.PROCEDURE, "select PROCEDURE_NAME as name, 'PROCEDURE' as type, DEFINITION as body from SYS.PROCEDURES"),
                Tuple.Create(ObjectType.FUNCTION, "select FUNCTION_NAME as name, 'FUNCTION' as type, DEFINITION as body from SYS.FUNCTIONS"),
                Tuple.Create(ObjectType.TRIGGER, "select TRIGGER_NAME as name, 'TRIGGER' as type, DEFINITION as body from SYS.TRIGGERS")), "body", caseSensitive);
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // A single part, so the empty fallback never applies; distinct shows a table that
            // matches on several columns only once.
            return Search(new[] { "select TABLE_NAME as name, 'TABLE' as type, COLUMN_NAME from SYS.TABLE_COLUMNS where SCHEMA_NAME = CURRENT_SCHEMA" }, "COLUMN_NAME", caseSensitive);
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // Returns a one-element list holding the columns of the named table in the current
            // schema, in POSITION order.
            return FSharpList<DataTable>.Cons(CreateDataSet("select COLUMN_NAME, DATA_TYPE_NAME, LENGTH, SCALE, IS_NULLABLE from SYS.TABLE_COLUMNS where SCHEMA_NAME = CURRENT_SCHEMA and TABLE_NAME = ? order by POSITION", Parameter(name)).Tables[0], FSharpList<DataTable>.Empty);
        }

        /// <summary>
        /// CREATE TABLE from SYS.TABLE_COLUMNS rows.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Sizes the type from its name. Types ending in CHAR or BINARY get (LENGTH), DECIMAL
            // gets (LENGTH, SCALE), and any other type gets nothing. Example: DECIMAL with LENGTH
            // 10 and SCALE 2 prints DECIMAL(10, 2).
            Func<DataRow, string> size = f =>
            {
                string type = f["DATA_TYPE_NAME"].ToString();
                if (type.EndsWith("CHAR") || type.EndsWith("BINARY"))
                    return "(" + f["LENGTH"] + ")";
                if (type == "DECIMAL")
                    return "(" + f["LENGTH"] + ", " + f["SCALE"] + ")";
                return "";
            };
            // IS_NULLABLE is compared as text: anything other than 'TRUE' adds NOT NULL. Example:
            // a non-nullable INTEGER column ID prints "ID INTEGER NOT NULL".
            IEnumerable<string> lines = fields.Rows.Cast<DataRow>().Select(f => f["COLUMN_NAME"] + " " + f["DATA_TYPE_NAME"] + size(f) + (f["IS_NULLABLE"].ToString() == "TRUE" ? "" : " NOT NULL"));
            // Joining with ",\n\t" puts the separators only between lines, so no trailing comma
            // needs removing.
            return "CREATE TABLE " + tablename + " (\n\t" + string.Join(",\n\t", lines) + "\n)";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // The CREATE VIEW name AS header is put in front of the stored DEFINITION.
            if (objtype.IsView)
                return ListModule.OfSeq(FirstColumn("select 'CREATE VIEW ' || VIEW_NAME || ' AS ' || DEFINITION from SYS.VIEWS where SCHEMA_NAME = CURRENT_SCHEMA and VIEW_NAME = ?", name));
            // Any kind other than view, trigger or function is treated as a procedure. The kind
            // word names both the SYS view (with S appended) and its name column; for example,
            // FUNCTION gives SYS.FUNCTIONS and FUNCTION_NAME.
            string view = objtype.IsTrigger ? "TRIGGER" : objtype.IsFunction ? "FUNCTION" : "PROCEDURE";
            return ListModule.OfSeq(FirstColumn("select DEFINITION from SYS." + view + "S where SCHEMA_NAME = CURRENT_SCHEMA and " + view + "_NAME = ?", name));
        }

        public override string GetIndexDefinition(string constraintName)
        {
            // SYS.INDEX_COLUMNS has one row per indexed column. Grouping folds them into one
            // statement with the columns in POSITION order, and UNIQUE is added when a row of the
            // index carries a CONSTRAINT value. Concat gives an empty string when nothing matches.
            return string.Concat(FirstColumn("select 'CREATE ' || case when max(CONSTRAINT) is null then '' else 'UNIQUE ' end || 'INDEX ' || INDEX_NAME || ' ON ' || TABLE_NAME || ' (' || STRING_AGG(COLUMN_NAME, ', ' order by POSITION) || ')'" +
                " from SYS.INDEX_COLUMNS where SCHEMA_NAME = CURRENT_SCHEMA and INDEX_NAME = ? group by INDEX_NAME, TABLE_NAME", constraintName));
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            // The key's per-column rows are grouped into one ALTER TABLE with the columns in
            // POSITION order.
            return string.Join("\n", FirstColumn("select 'ALTER TABLE ' || TABLE_NAME || ' ADD CONSTRAINT ' || CONSTRAINT_NAME || ' PRIMARY KEY (' || STRING_AGG(COLUMN_NAME, ', ' order by POSITION) || ')'" +
                " from SYS.CONSTRAINTS where SCHEMA_NAME = CURRENT_SCHEMA and IS_PRIMARY_KEY = 'TRUE' and CONSTRAINT_NAME = ? group by TABLE_NAME, CONSTRAINT_NAME", constraintName));
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            // Both the local and the referenced columns are aggregated in POSITION order, so the
            // two lists pair up column by column. Only the referenced table is schema-qualified,
            // and the ON UPDATE and ON DELETE rules are copied from the catalog.
            return string.Join("\n", FirstColumn("select 'ALTER TABLE ' || TABLE_NAME || ' ADD CONSTRAINT ' || CONSTRAINT_NAME || ' FOREIGN KEY (' || STRING_AGG(COLUMN_NAME, ', ' order by POSITION) || ') REFERENCES ' ||" +
                " REFERENCED_SCHEMA_NAME || '.' || REFERENCED_TABLE_NAME || ' (' || STRING_AGG(REFERENCED_COLUMN_NAME, ', ' order by POSITION) || ') ON UPDATE ' || UPDATE_RULE || ' ON DELETE ' || DELETE_RULE from SYS.REFERENTIAL_CONSTRAINTS" +
                " where SCHEMA_NAME = CURRENT_SCHEMA and CONSTRAINT_NAME = ? group by TABLE_NAME, CONSTRAINT_NAME, REFERENCED_SCHEMA_NAME, REFERENCED_TABLE_NAME, UPDATE_RULE, DELETE_RULE", constraintName));
        }

        public override string GetSynonymDefinition(string synonymName)
        {
            // The synonym's target is printed schema-qualified as OBJECT_SCHEMA.OBJECT_NAME.
            return string.Concat(FirstColumn("select 'CREATE SYNONYM ' || SYNONYM_NAME || ' FOR ' || OBJECT_SCHEMA || '.' || OBJECT_NAME from SYS.SYNONYMS where SCHEMA_NAME = CURRENT_SCHEMA and SYNONYM_NAME = ?", synonymName));
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // IS_CYCLED 'TRUE' gives CYCLE; any other value gives NO CYCLE.
            return string.Concat(FirstColumn("select 'CREATE SEQUENCE ' || SEQUENCE_NAME || ' START WITH ' || START_NUMBER || ' INCREMENT BY ' || INCREMENT_BY || ' MINVALUE ' || MIN_VALUE || ' MAXVALUE ' || MAX_VALUE ||" +
                " case when IS_CYCLED = 'TRUE' then ' CYCLE' else ' NO CYCLE' end from SYS.SEQUENCES where SCHEMA_NAME = CURRENT_SCHEMA and SEQUENCE_NAME = ?", sequenceName));
        }
    }
}
