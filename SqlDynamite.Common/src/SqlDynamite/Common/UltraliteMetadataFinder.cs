/*
 * Searches an UltraLite database's catalog tables (systable, syscolumn, sysindex, sysixcol) for
 * tables, indexes and keys, and rebuilds definition text for them. The search methods return SQL
 * text whose rows are (name, type) pairs sorted by type and then name. The column search's text is
 * matched through a single ? parameter built by ColumnParameters. Key entries in name results
 * carry "(PRIMARY) " or "(FOREIGN) " prefixes, which the definition methods strip off before
 * querying. Each definition method runs one query through CreateDataSet and joins the rows it gets
 * back in ix.sequence order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using DatabaseScripting;
using Microsoft.FSharp.Collections;
using iAnywhere.Data.UltraLite;

namespace SqlDynamite.Common
{
    [Serializable]
    public class UltraliteMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// Pairs integer codes with SQL type names; several codes share a name, for example 4, 33
        /// and 40 all give INT.
        /// </summary>
        internal FSharpList<Tuple<int, string>> typeMappings = ListModule.OfSeq(new List<Tuple<int, string>>
        {
            Tuple.Create(4, "INT"),
            Tuple.Create(6, "FLOAT"),
            Tuple.Create(8, "DOUBLE"),
            Tuple.Create(30, "NUMERIC"),
            Tuple.Create(31, "TINYINT"),
            Tuple.Create(33, "INT"),
            Tuple.Create(37, "VARCHAR"),
            Tuple.Create(40, "INT"),
            Tuple.Create(44, "VARCHAR"),
            Tuple.Create(45, "VARCHAR"),
            Tuple.Create(46, "TIMESTAMP"),
            Tuple.Create(47, "TIMESTAMP WITH TIME ZONE"),
            Tuple.Create(48, "TIMESTAMP"),
            Tuple.Create(49, "TIME WITH TIME ZONE"),
            Tuple.Create(50, "DATE"),
            Tuple.Create(51, "DATE"),
            Tuple.Create(52, "TIME"),
            Tuple.Create(53, "TIME"),
            Tuple.Create(140, "UNIQUEIDENTIFIERSTR"),
            Tuple.Create(255, "NVARCHAR")
        });

        /// <summary>
        /// CREATE TABLE from the columns GetDefColumns reads (column_name, domain, domain_info,
        /// nulls, default), through the SqlColumnDefinitions closures.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // The column definition closure is called with the full row count and an empty list,
            // and it yields one text piece per column row.
            FSharpList<string> columns = new SqlColumnDefinitions.ColumnDefinitionList(fields, new SqlColumnDefinitions.ColumnDefinitionBuilder { @this = this }).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // Every line ends in a comma; the last one drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns)).TrimEnd(',') + "\n)";
        }

        /// <summary>
        /// The database file chosen with Select DB.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The ODBC path names the driver and passes the file as DBF. The other path builds the
            // same three keys without a driver, turning null values into "".
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["DBF"] = database;
                odbc["UID"] = user;
                odbc["PWD"] = password;
                return odbc.ConnectionString;
            }
            return new DbConnectionStringBuilder { { "DBF", database ?? "" }, { "UID", user ?? "" }, { "PWD", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // A .NET connection is opened here as a ULConnection stored in the inherited
            // _connection; every other connection type is opened by the base class.
            if (connectionType.IsNET)
            {
                _connection = new ULConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        /// <summary>
        /// The column search's value; the name search holds its text itself.
        /// </summary>
        protected override DbParameter[] ColumnParameters(string search, bool caseSensitive)
        {
            // Lowercasing matches the lower(c.column_name) that GenerateSearchScript uses when the
            // search is case-insensitive, so "Id" becomes "%id%".
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        /// <summary>
        /// UltraLite keeps no procedure, view or trigger bodies.
        /// </summary>
        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The condition 1 = 0 returns no rows but keeps the two-column (name, type) shape of
            // the other search queries.
            return "select table_name, 'TABLE' from systable where 1 = 0";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Distinct makes a table with several matching columns appear once; order by 2, 1
            // sorts by the constant type and then by table name.
            return "select distinct t.table_name, 'TABLE' from syscolumn as c inner join systable as t on c.table_id = t.object_id where " + (caseSensitive ? "c.column_name" : "lower(c.column_name)") + " like ? order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // The name is quoted with EscapeLiteral before it is placed in the literal; the query
            // filters on the exact table name, with no LIKE.
            DataTable fillcolumns = CreateDataSet(string.Format(
                "select c.column_name, c.domain, c.domain_info, c.nulls, \"default\" from syscolumn as c inner join systable as t on c.table_id = t.object_id where t.table_name = '{0}'",
                EscapeLiteral(name))).Tables[0];

            // Returns the column table first and nulls in the two later slots, so no key or check
            // rows are returned for UltraLite.
            return ListModule.OfArray(new DataTable[] { fillcolumns, null, null });
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // For a case-insensitive search for "Ab", this becomes "... where lower(table_name)
            // like '%ab", which patternEnd then closes.
            string tableQuery = caseSensitive
                ? "select table_name name, 'TABLE' from systable where table_name like '%" + EscapeLiteral(search)
                : "select table_name name, 'TABLE' from systable where lower(table_name) like '%" + EscapeLiteral(search.ToLower());
            // Closes the LIKE pattern opened in tableQuery, giving a contains match such as '%abc%'.
            string patternEnd = "%'";

            bool keysAsked = types.Any(x => x.Equals(ObjectType.PRIMARY_KEY) || x.Equals(ObjectType.FOREIGN_KEY) || x.Equals(ObjectType.INDEX));

            string keyQuery;
            // Index, key and constraint rows are added only when a key or index type is requested.
            if (keysAsked)
            {
                // The primary index is listed under its table's name with a "(PRIMARY) " prefix, a
                // foreign index under its own name with "(FOREIGN) ", and any other index under
                // its plain name, typed INDEX.
                string indexQuery = "select case when index_name = 'primary' then '(PRIMARY) ' + table_name when i.type = 'foreign' then '(FOREIGN) ' + index_name else index_name end as name, case when type = 'foreign' then 'FOREIGN_KEY' when type = 'primary' then 'PRIMARY_KEY' else 'INDEX' end as type from sysindex as i inner join systable as t on i.table_id = t.object_id";
                keyQuery = caseSensitive
                    ? string.Format(" union all {0} where index_name like '%{1}%'", indexQuery, EscapeLiteral(search))
                    : string.Format(" union all {0} where lower(index_name) like '%{1}%'", indexQuery, EscapeLiteral(search.ToLower()));
            }
            else
            {
                keyQuery = "";
            }

            // With no key types requested, the result is the table query alone, for example "...
            // like '%ab%' order by 2, 1".
            return tableQuery + patternEnd + keyQuery + " order by 2, 1";
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            // Takes off the prefix that GenerateNameScript adds, leaving the index name stored in
            // sysindex.
            string indexName = constraintName.Replace("(FOREIGN) ", "");

            string cmdtext = string.Format(@"select distinct t.table_name, c.column_name, t2.table_name as primary_table_name, c2.column_name as primary_column_name
        from sysindex as i
        inner join sysixcol as ix on i.object_id = ix.index_id
        inner join syscolumn as c on ix.column_id = c.object_id and c.table_id = i.table_id
        inner join systable as t on i.table_id = t.object_id and c.table_id = t.object_id and ix.table_id = t.object_id
        inner join systable as t2 on i.primary_table_id = t2.object_id
        inner join sysixcol as ix2 on ix2.table_id = i.primary_table_id and ix2.index_id = i.primary_index_id and ix2.sequence = ix.sequence
        inner join syscolumn as c2 on ix2.column_id = c2.object_id and c2.table_id = i.primary_table_id
        where i.index_name = '{0}' order by ix.sequence", EscapeLiteral(indexName)).Replace("\r\n", "\n");

            // Rows come back in ix.sequence order. At least one row is expected, because reading
            // rows[0] from an empty result throws.
            DataRowCollection rows = CreateDataSet(cmdtext).Tables[0].Rows;
            string tableName = rows[0]["table_name"].ToString();
            // Column 2 is primary_table_name in the select list.
            string primaryTableName = rows[0][2].ToString();
            string columns = JoinColumn(rows, "column_name");

            // Each referenced column is the primary index's column at the same sequence.
            return "FOREIGN KEY ON " + tableName + " (" + columns + ") REFERENCES " + primaryTableName + " (" + JoinColumn(rows, "primary_column_name") + ")";
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            string role = "primary";
            // Removing the prefix leaves the table name, because the name search lists primary
            // keys by table. Every table's primary index has the same name, 'primary', so the
            // query must filter on table_name as well.
            string table_name = constraintName.Replace("(PRIMARY) ", "");

            string cmdtext = string.Format(@"select distinct t.table_name, c.column_name from sysindex as i
        inner join sysixcol as ix on i.object_id = ix.index_id
        inner join syscolumn as c on ix.column_id = c.object_id and c.table_id = i.table_id
        inner join systable as t on i.table_id = t.object_id and c.table_id = t.object_id and ix.table_id = t.object_id
        where index_name = '{0}' and table_name = '{1}' order by ix.sequence", role, EscapeLiteral(table_name)).Replace("\r\n", "\n");

            DataRowCollection rows = CreateDataSet(cmdtext).Tables[0].Rows;
            string tableName = rows[0]["table_name"].ToString();

            return "PRIMARY KEY ON " + tableName + " (" + JoinColumn(rows, "column_name") + ")";
        }

        public override string GetIndexDefinition(string constraintName)
        {
            string cmdtext = string.Format(@"select distinct t.table_name, c.column_name, i.type, ix.""order"" from sysindex as i
        inner join sysixcol as ix on i.object_id = ix.index_id
        inner join syscolumn as c on ix.column_id = c.object_id and c.table_id = i.table_id
        inner join systable as t on i.table_id = t.object_id and c.table_id = t.object_id and ix.table_id = t.object_id
        where index_name = '{0}' order by ix.sequence", EscapeLiteral(constraintName)).Replace("\r\n", "\n");

            DataRowCollection rows = CreateDataSet(cmdtext).Tables[0].Rows;
            string tableName = rows[0]["table_name"].ToString();
            // An index of type "unique" is rendered as "CREATE unique index idx ON t (a,b)"; other
            // type values are copied as they are.
            string indexType = rows[0]["type"].ToString().Replace("unique", "unique index");

            // The constraint name goes into the text without the prefix stripping used for keys,
            // because plain indexes are listed without a prefix.
            return "CREATE " + indexType + " " + constraintName + " ON " + tableName + " (" + JoinColumn(rows, "column_name") + ")";
        }

        /// <summary>
        /// Joins with a bare comma and no space, in row order, so columns a and b give "a,b".
        /// </summary>
        private static string JoinColumn(DataRowCollection rows, string column)
        {
            return string.Join(",", rows.Cast<DataRow>().Select(row => row[column].ToString()));
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted literal, so O'Neil
        /// becomes O''Neil; null is returned as null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
