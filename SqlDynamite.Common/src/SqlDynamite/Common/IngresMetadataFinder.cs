/*
 * Builds Ingres connection strings, opens the connection, and answers MetadataFinder's search and
 * script requests from the Ingres standard catalog. Each search method builds one select for each
 * requested object kind and passes the list to Search, which unions the selects, filters them with
 * a single positional ? marker and sorts by type, then name. SearchParameters supplies the pattern
 * for that marker. View, procedure and constraint text is stored as numbered segments, so the
 * definition methods read the segments in text_sequence order and join them. FirstColumn reads
 * every query that needs only the first column and takes a single parameter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using Ingres.Client;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the user objects of an Ingres database in its standard catalog (iitables, iiviews,
    /// iiprocedures, iiindexes, iisequences, iiconstraints, iicolumns) and writes their scripts.
    /// </summary>
    [Serializable]
    public class IngresMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// A server such as "dbhost:II7" splits into host "dbhost" and port "II7", and a null
        /// server becomes an empty host. The .NET string uses port II7 when the server has no
        /// colon. Only the host part goes into the ODBC string.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The Server field may end in ":port" (an instance code such as II7 or a number).
            string[] hostPort = (server ?? "").Split(':');
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Server"] = hostPort[0];
                odbc["Database"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            return new DbConnectionStringBuilder { { "Host", hostPort[0] }, { "Port", hostPort.Length > 1 ? hostPort[1] : "II7" }, { "Database", database ?? "" }, { "User ID", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // The .NET route opens an IngresConnection straight into the shared _connection. Every
            // other route is left to the base class.
            if (connectionType.IsNET)
            {
                _connection = new IngresConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private IEnumerable<string> FirstColumn(string query, string name)
        {
            // The query runs when this method is called. The rows of the first result table are
            // turned into their first column's text as the result is enumerated.
            return CreateDataSet(query, Parameter(name)).Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString());
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // This is the value for the one ? that Search writes. "Cust" becomes "%Cust%" when the
            // search is case-sensitive and "%cust%" otherwise, to match the lower(column) that
            // Search uses in that case.
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        private static string Search(IEnumerable<string> parts, string column, bool caseSensitive)
        {
            List<string> list = parts.ToList();
            // With no parts, the query still returns name and type columns but no rows, because 1
            // = 0 is false. Otherwise distinct drops rows repeated across parts, and order by 2, 1
            // sorts by type, then name.
            return list.Count == 0
                ? "select table_name as name, table_type as type from iitables where 1 = 0"
                : "select distinct name, type from (" + string.Join(" union all ", list) + ") as objects where " + (caseSensitive ? column : "lower(" + column + ")") + " like ? order by 2, 1";
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            var parts = new List<string>();
            // trim strips trailing blanks from the names. system_use = 'U' keeps user objects, and
            // table_type tells tables (T) from views (V). Constraint kinds P and R are listed as
            // primary and foreign keys.
            if (types.Contains(ObjectType.TABLE))
                parts.Add("select trim(table_name) as name, 'TABLE' as type from iitables where system_use = 'U' and table_type = 'T'");
            if (types.Contains(ObjectType.VIEW))
                parts.Add("select trim(table_name) as name, 'VIEW' as type from iitables where system_use = 'U' and table_type = 'V'");
            if (types.Contains(ObjectType.PROCEDURE))
                parts.Add("select trim(procedure_name) as name, 'PROCEDURE' as type from iiprocedures where system_use = 'U'");
            if (types.Contains(ObjectType.INDEX))
                parts.Add("select trim(index_name) as name, 'INDEX' as type from iiindexes where system_use = 'U'");
            if (types.Contains(ObjectType.SEQUENCE))
                parts.Add("select trim(seq_name) as name, 'SEQUENCE' as type from iisequences");
            if (types.Contains(ObjectType.PRIMARY_KEY))
                parts.Add("select trim(constraint_name) as name, 'PRIMARY KEY' as type from iiconstraints where constraint_type = 'P'");
            if (types.Contains(ObjectType.FOREIGN_KEY))
                parts.Add("select trim(constraint_name) as name, 'FOREIGN KEY' as type from iiconstraints where constraint_type = 'R'");
            return Search(parts, "name", caseSensitive);
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            var parts = new List<string>();
            // Each row carries one text segment, so an object is found when any of its segments
            // matches. distinct then folds several matching segments into one row.
            if (types.Contains(ObjectType.VIEW))
                parts.Add("select trim(table_name) as name, 'VIEW' as type, text_segment as body from iiviews");
            if (types.Contains(ObjectType.PROCEDURE))
                parts.Add("select trim(procedure_name) as name, 'PROCEDURE' as type, text_segment as body from iiprocedures where system_use = 'U'");
            return Search(parts, "body", caseSensitive);
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Columns are tied to their table by both name and owner, and only user base tables
            // take part. The filter runs on column_name, while name and type report the table.
            return Search(new[] { "select trim(c.table_name) as name, 'TABLE' as type, c.column_name from iicolumns c join iitables t on t.table_name = c.table_name and t.table_owner = c.table_owner where t.system_use = 'U' and t.table_type = 'T'" },
                "column_name", caseSensitive);
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // Columns come in column_sequence order. Each constraint's text comes as several rows,
            // sorted by constraint type, name and text_sequence, so Compose can join them in
            // order.
            DataTable fields = CreateDataSet("select trim(column_name) as column_name, trim(column_datatype) as column_datatype, column_length, column_scale, column_nulls from iicolumns where table_name = ? order by column_sequence", Parameter(name)).Tables[0];
            DataTable keys = CreateDataSet("select trim(constraint_name), text_segment from iiconstraints where constraint_type in ('P', 'U', 'R', 'C') and table_name = ? order by constraint_type, constraint_name, text_sequence", Parameter(name)).Tables[0];
            return ListModule.OfArray(new[] { fields, keys });
        }

        /// <summary>
        /// CREATE TABLE from iicolumns rows and the constraints' text.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Types containing CHAR or BYTE, such as VARCHAR, get their length, and DECIMAL gets
            // its length and scale. Other types get no size.
            Func<DataRow, string> size = f =>
            {
                string type = f["column_datatype"].ToString().ToUpper();
                if (type.Contains("CHAR") || type.Contains("BYTE"))
                    return "(" + f["column_length"] + ")";
                if (type == "DECIMAL")
                    return "(" + f["column_length"] + ", " + f["column_scale"] + ")";
                return "";
            };
            // Example: a row (price, DECIMAL, 10, 2, N) gives "price DECIMAL(10, 2) NOT NULL". Key
            // rows are grouped on their unnamed first column, the constraint name, in first-seen
            // order. Each group's segments are joined and trimmed after "CONSTRAINT name".
            IEnumerable<string> lines = fields.Rows.Cast<DataRow>().Select(f => f["column_name"] + " " + f["column_datatype"] + size(f) + (f["column_nulls"].ToString() == "N" ? " NOT NULL" : ""))
                .Concat(keys.Rows.Cast<DataRow>().GroupBy(k => k[0].ToString()).Select(k => "CONSTRAINT " + k.Key + " " + string.Concat(k.Select(r => r[1].ToString())).Trim()));
            return "CREATE TABLE " + tablename + " (\n\t" + string.Join(",\n\t", lines) + "\n);";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // Any kind other than a view reads iiprocedures. The segments are joined into one
            // string and returned as a one-item list.
            string query = objtype.IsView
                ? "select text_segment from iiviews where table_name = ? order by text_sequence"
                : "select text_segment from iiprocedures where procedure_name = ? order by text_sequence";
            return ListModule.OfSeq(new[] { string.Concat(FirstColumn(query, name)) });
        }

        private string KeyDefinition(string constraintName)
        {
            // The SQL prefixes only the first segment with "ALTER TABLE table ADD CONSTRAINT name
            // ". So segments "PRIMARY KEY " and "(id)" of pk_orders on orders give "ALTER TABLE
            // orders ADD CONSTRAINT pk_orders PRIMARY KEY (id);". A name with no rows gives just
            // ";".
            return string.Concat(FirstColumn("select case when text_sequence = 1 then 'ALTER TABLE ' || trim(table_name) || ' ADD CONSTRAINT ' || trim(constraint_name) || ' ' else '' end || text_segment from iiconstraints where constraint_name = ? order by text_sequence", constraintName)).Trim() + ";";
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            // Primary and foreign keys share one builder, because both are written from the
            // constraint's own stored text.
            return KeyDefinition(constraintName);
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            return KeyDefinition(constraintName);
        }

        public override string GetIndexDefinition(string constraintName)
        {
            // The base table is the first match, or null, which the concatenation prints as
            // nothing. The columns follow key_sequence order and are joined with commas.
            string table = FirstColumn("select trim(base_name) from iiindexes where index_name = ?", constraintName).FirstOrDefault();
            return "CREATE INDEX " + constraintName + " ON " + table + " (" + string.Join(", ", FirstColumn("select trim(column_name) from iiindex_columns where index_name = ? order by key_sequence", constraintName)) + ");";
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // The whole statement is built in SQL, with varchar turning the start and increment
            // values into text. A name with no match gives an empty string.
            return string.Concat(FirstColumn("select 'CREATE SEQUENCE ' || trim(seq_name) || ' START WITH ' || varchar(start_value) || ' INCREMENT BY ' || varchar(increment_value) || ';' from iisequences where seq_name = ?", sequenceName));
        }
    }
}
