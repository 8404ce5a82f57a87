/*
 * Connects to SAP ASE through AseConnection or the base class, and writes the SQL that searches
 * sysobjects, syscomments, syscolumns and sysindexes. Each search query holds one "?" marker,
 * filled by SearchParameters with a "%...%" pattern. The Codes map turns the requested kinds into
 * sysobjects type codes. Definitions are rebuilt in C# from syscolumns, sysreferences and
 * sysindexes rows, each read by name through Table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using Microsoft.FSharp.Collections;
using Sybase.Data.AseClient;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the objects of an SAP ASE database in sysobjects, their bodies in syscomments and
    /// their columns in syscolumns.
    /// </summary>
    [Serializable]
    public class SybaseMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The sysobjects type codes of each kind.
        /// </summary>
        private static readonly Dictionary<ObjectType, string> Codes = new Dictionary<ObjectType, string>
        {
            { ObjectType.TABLE, "'U'" }, { ObjectType.VIEW, "'V'" }, { ObjectType.PROCEDURE, "'P', 'XP'" }, { ObjectType.TRIGGER, "'TR'" },
            { ObjectType.FUNCTION, "'SF'" }, { ObjectType.FOREIGN_KEY, "'RI'" }
        };

        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The Server field may end in ":port".
            string[] hostPort = (server ?? "").Split(':');
            // "dbhost:4100" gives host dbhost and port 4100, while "dbhost" alone gives port 5000.
            // Anything after a second colon is dropped.
            string port = hostPort.Length > 1 ? hostPort[1] : "5000";
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Server"] = hostPort[0];
                odbc["Port"] = port;
                odbc["Database"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // The .NET branch writes Data Source, Port, Database, UID and Password, with null
            // values as empty strings.
            return new DbConnectionStringBuilder { { "Data Source", hostPort[0] }, { "Port", port }, { "Database", database ?? "" }, { "UID", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // Only the .NET type opens an AseConnection into the shared _connection.
            if (connectionType.IsNET)
            {
                _connection = new AseConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private DataTable Table(string query, string name)
        {
            // The name fills the query's single "?" marker.
            return CreateDataSet(query, Parameter(name)).Tables[0];
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // Pairs with Like. A case-insensitive search for "Ord" becomes "%ord%", compared with
            // lower(column).
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // Lists every database in master..sysdatabases by name, reading the first column of
            // the first table.
            return ListModule.OfSeq(CreateDataSet("select name from master..sysdatabases order by name").Tables[0].Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        private static string Like(string column, bool caseSensitive)
        {
            return (caseSensitive ? column : "lower(" + column + ")") + " like ?";
        }

        private static string TypeCodes(IEnumerable<ObjectType> types)
        {
            // Kinds with no entry in Codes are skipped. [TABLE; PROCEDURE] gives ", 'U', 'P',
            // 'XP'", which makes "type in (null, 'U', 'P', 'XP')". With no codes, "in (null)"
            // matches nothing.
            return string.Concat(types.Where(Codes.ContainsKey).Select(t => ", " + Codes[t]));
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            string objects = "select name, type from sysobjects where type in (null" + TypeCodes(types) + ")";
            // Asking for either primary keys or indexes adds both. Index rows of user tables are
            // labelled 'PK' when status has bit 2048 and 'INDEX' otherwise. indid 0 and 255 are
            // left out.
            if (types.Contains(ObjectType.PRIMARY_KEY) || types.Contains(ObjectType.INDEX))
                objects += " union all select i.name, case when i.status & 2048 = 2048 then 'PK' else 'INDEX' end from sysindexes i join sysobjects o on o.id = i.id where o.type = 'U' and i.indid > 0 and i.indid < 255";
            return "select name, type from (" + objects + ") objects where " + Like("name", caseSensitive) + " order by 2, 1";
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // distinct keeps one row per object when several of its syscomments rows match.
            return "select distinct o.name, o.type from sysobjects o join syscomments c on c.id = o.id where o.type in (null" + TypeCodes(types) + ") and " + Like("c.text", caseSensitive) + " order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Finds user tables (type 'U') with a matching column name, listing each table once.
            return "select distinct o.name, o.type from sysobjects o join syscolumns c on c.id = o.id where o.type = 'U' and " + Like("c.name", caseSensitive) + " order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // Columns come in colid order, with the type name taken from systypes through
            // usertype.
            return FSharpList<DataTable>.Cons(Table("select c.name as column_name, t.name as type_name, c.length, c.prec, c.scale, c.status from syscolumns c join systypes t on t.usertype = c.usertype join sysobjects o on o.id = c.id" +
                                                    " where o.type = 'U' and o.name = ? order by c.colid", name), FSharpList<DataTable>.Empty);
        }

        /// <summary>
        /// CREATE TABLE from syscolumns rows; status bit 8 allows nulls.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Names ending in "char" or "binary" take their length, so varchar of length 30 gives
            // "varchar(30)". decimal and numeric take precision and scale, so numeric 10,2 gives
            // "numeric(10, 2)". Other types get no size.
            Func<DataRow, string> size = f =>
            {
                string type = f["type_name"].ToString();
                if (type.EndsWith("char") || type.EndsWith("binary"))
                    return "(" + f["length"] + ")";
                if (type == "decimal" || type == "numeric")
                    return "(" + f["prec"] + ", " + f["scale"] + ")";
                return "";
            };
            // A status of 8 gives " NULL", and a status of 0 gives " NOT NULL". The lines are
            // joined by ",\n\t".
            IEnumerable<string> lines = fields.Rows.Cast<DataRow>().Select(f => f["column_name"] + " " + f["type_name"] + size(f) + ((Convert.ToInt32(f["status"]) & 8) == 8 ? " NULL" : " NOT NULL"));
            return "CREATE TABLE " + tablename + " (\n\t" + string.Join(",\n\t", lines) + "\n)";
        }

        /// <summary>
        /// The object's text from syscomments, its rows in order.
        /// </summary>
        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // Rows are matched by object name only and joined with no separator in number, colid2,
            // colid order, giving one string in a one-item list.
            return ListModule.OfSeq(new[] { string.Concat(Table("select c.text from syscomments c join sysobjects o on o.id = c.id where o.name = ? order by c.number, c.colid2, c.colid", name).Rows.Cast<DataRow>().Select(r => r[0].ToString())) });
        }

        /// <summary>
        /// A foreign key from sysreferences, which keeps the numbers of its keycnt columns and of
        /// the referenced ones in fokey1 to fokey16 and refkey1 to refkey16.
        /// </summary>
        public override string GetForeignKeyDefinition(string constraintName)
        {
            // The query builds 16 column pairs. For i = 1 it adds ", col_name(r.tableid, r.fokey1)
            // as f1, col_name(r.reftabid, r.refkey1) as r1", turning each stored column number
            // into a name.
            DataTable keys = Table("select object_name(r.tableid) as table_name, object_name(r.reftabid) as referenced_table, r.keycnt" +
                                   string.Concat(Enumerable.Range(1, 16).Select(i => ", col_name(r.tableid, r.fokey" + i + ") as f" + i + ", col_name(r.reftabid, r.refkey" + i + ") as r" + i)) +
                                   " from sysreferences r join sysobjects o on o.id = r.constrid where o.name = ?", constraintName);
            // Only the first keycnt columns of a prefix are used, so keycnt 2 joins f1 and f2 into
            // "a, b".
            Func<DataRow, string, string> columns = (k, prefix) => string.Join(", ", Enumerable.Range(1, Convert.ToInt32(k["keycnt"])).Select(i => k[prefix + i]));
            // The constraint name comes from the argument, and the table names come from
            // object_name.
            return string.Join("\n", keys.Rows.Cast<DataRow>().Select(k => "ALTER TABLE " + k["table_name"] + " ADD CONSTRAINT " + constraintName + " FOREIGN KEY (" + columns(k, "f") + ") REFERENCES " + k["referenced_table"] + " (" + columns(k, "r") + ")"));
        }

        public override string GetIndexDefinition(string constraintName)
        {
            // index_col reads the key columns at positions 1 to 4. Null positions are dropped, so
            // a script shows at most four columns. Status bit 2 adds UNIQUE.
            DataTable index = Table("select o.name, index_col(o.name, i.indid, 1) as c1, index_col(o.name, i.indid, 2) as c2, index_col(o.name, i.indid, 3) as c3, index_col(o.name, i.indid, 4) as c4," +
                                    " i.status from sysindexes i join sysobjects o on o.id = i.id where i.name = ?", constraintName);
            return string.Join("\n", index.Rows.Cast<DataRow>().Select(i => "CREATE " + ((Convert.ToInt32(i["status"]) & 2) == 2 ? "UNIQUE " : "") + "INDEX " + constraintName + " ON " + i["name"] +
                                                                          " (" + string.Join(", ", new[] { i["c1"], i["c2"], i["c3"], i["c4"] }.Where(c => !(c is DBNull))) + ")"));
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            // A primary key is scripted through the same sysindexes lookup by name.
            return GetIndexDefinition(constraintName);
        }
    }
}
