/*
 * Builds Informix catalog queries that find objects by name, by text and by column name, and turns
 * catalog rows into DDL. The queries bind values positionally to ? markers. The database field
 * "instance/database" is split into the instance and the database for the connection string.
 * Column types come from syscolumns as coltype numbers, and NumberToType turns them into names for
 * ColumnDefinitionBuilder. Keys and indexes are rebuilt from sysindexes' part1 to part16 column
 * numbers, which are mapped back to column names through syscolumns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using App.Scripting;
using IBM.Data.Informix;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds Informix objects in the system catalog through the InformixQueryBuilders closures.
    /// The database field holds "instance/database"; DB List gives the server's databases in that
    /// form.
    /// </summary>
    [Serializable]
    public class InformixMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The names of syscolumns' coltype numbers; a number above 255 is the same type NOT NULL.
        /// </summary>
        private static readonly Dictionary<int, string> Types = new Dictionary<int, string>
        {
            { 0, "char" }, { 1, "smallint" }, { 2, "integer" }, { 3, "float" }, { 4, "smallfloat" }, { 5, "decimal" }, { 6, "serial" }, { 7, "date" }, { 8, "money" },
            { 10, "datetime" }, { 11, "byte" }, { 12, "text" }, { 13, "varchar" }, { 14, "interval" }, { 15, "nchar" }, { 16, "nvarchar" }, { 17, "int8" }, { 18, "serial8" },
            { 19, "set" }, { 20, "multiset" }, { 21, "list" }, { 22, "row" }, { 23, "collection" }, { 40, "lvarchar" }, { 41, "blob" }, { 43, "lvarchar" }, { 45, "boolean" },
            { 52, "bigint" }, { 53, "bigserial" }
        };

        /// <summary>
        /// The type name of a syscolumns coltype number.
        /// </summary>
        public string NumberToType(string number)
        {
            // Taking the number modulo 256 drops the NOT NULL part. For example, 258 gives 2,
            // which is "integer", and 99 gives "type 99". A text that is not a number throws in
            // int.Parse.
            int code = int.Parse(number) % 256;
            return Types.TryGetValue(code, out string name) ? name : "type " + code;
        }

        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The Server field may end in ":port", the database field is "instance/database".
            string[] hostPort = (server ?? "").Split(':');
            string[] instance = (database ?? "").Split(new[] { '/' }, 2);
            string db = instance.Length > 1 ? instance[1] : "";
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Host"] = hostPort[0];
                odbc["Server"] = instance[0];
                // Port 9088 is used when the Server field names no port.
                odbc["Service"] = hostPort.Length > 1 ? hostPort[1] : "9088";
                odbc["Protocol"] = "onsoctcp";
                odbc["Database"] = db;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // The instance stays the second part: DB List reads it from there.
            return "Host=" + hostPort[0] + ";Server=" + instance[0] + ";Service=" + (hostPort.Length > 1 ? hostPort[1] : "9088") + ";Protocol=onsoctcp;Database=" + db + ";User ID=" + user + ";Password=" + password;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsNET)
            {
                // The Informix client connection is stored in the base's connection field and
                // opened. Other connection types use the base class.
                _connection = new IfxConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private FSharpList<string> FirstColumn(string query, string name)
        {
            // Each query here has one ? marker, which gets name.
            DataTable table = CreateDataSet(query, Parameter(name)).Tables[0];
            return new InformixQueryBuilders.FirstColumnCollector(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // The search becomes a LIKE pattern matched anywhere, lowered when case is ignored to
            // match lower(name). For example, "Cust" gives "%cust%".
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        protected override DbParameter[] BodyParameters(string search, bool caseSensitive)
        {
            // The text search carries its search string into ObjectSearchQueryBuilder, so nothing
            // is bound here.
            return new DbParameter[0];
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // The "sysmaster:" prefix reads the server's database list from the sysmaster
            // database, whichever database is connected. The collector gets this instance as well
            // as the rows.
            DataTable databases = CreateDataSet("select name from sysmaster:sysdatabases order by name").Tables[0];
            return new InformixQueryBuilders.DatabaseNameCollector { @this = this, Databases = databases }.Invoke(databases.Rows.Count, FSharpList<string>.Empty);
        }

        /// <summary>
        /// Has the name and type columns of the object queries, and 1 = 0 keeps it empty.
        /// </summary>
        private const string Nothing = "select tabname as name, 'TABLE' as type from systables where 1 = 0";

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The derived table names its columns: the closure's view part has no aliases.
            string filter = ") as objects (name, type) where " + (caseSensitive ? "name" : "lower(name)") + " like ? order by 2, 1";
            // The list starts with only the filter, so a length of 1 means no type added a part.
            // In that case the empty select takes their place inside the derived table.
            FSharpList<string> parts = new InformixQueryBuilders.ObjectListQueryBuilder(types, filter).Invoke(types.Length, FSharpList<string>.Cons(filter, FSharpList<string>.Empty));
            return "select distinct name, type from (" + (parts.Length == 1 ? Nothing + filter : string.Concat(parts));
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            FSharpList<string> parts = new InformixQueryBuilders.ObjectSearchQueryBuilder(types, searchStr, caseSensitive).Invoke(types.Length, FSharpList<string>.Empty);
            // Derived-table column names are given here too. With no parts, the empty select is
            // returned on its own.
            return parts.IsEmpty ? Nothing : "select distinct name, type from (" + string.Concat(parts) + ") as objects (name, type) order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Only tables are matched: tabtype 'T' and tabid from 100 up. Keys are not searched
            // here, unlike the table groups of the other finders.
            return "select distinct t.tabname as name, 'TABLE' as type from systables t join syscolumns c on c.tabid = t.tabid where t.tabtype = 'T' and t.tabid >= 100 and " +
                   (caseSensitive ? "c.colname" : "lower(c.colname)") + " like ? order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // coltype is passed raw, and the column-definition closure turns it into a name
            // through NumberToType. Both collength and nullable come from the numbers: nullable is
            // 0 when coltype is 256 or more.
            DataTable fields = CreateDataSet("select c.colname as column_name, c.coltype as type_name, mod(c.collength, 256) as length, case when c.coltype >= 256 then 0 else 1 end as nullable" +
                " from syscolumns c join systables t on t.tabid = c.tabid where t.tabname = ? order by c.colno", Parameter(name)).Tables[0];
            // Only the fields table is returned, so Compose gets no key or check rows from here.
            return FSharpList<DataTable>.Cons(fields, FSharpList<DataTable>.Empty);
        }

        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // ColumnDefinitionBuilder gets this instance and the fields, then
            // RowDefinitionCollector collects its lines from the row count down.
            FSharpList<string> columns = new InformixQueryBuilders.RowDefinitionCollector(new InformixQueryBuilders.ColumnDefinitionBuilder { @this = this, fields = fields }).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // Every line ends in a comma; the last one drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns)).TrimEnd(',') + "\n);";
        }

        /// <summary>
        /// The index idxname with its table's name: sysindexes keeps the numbers of its columns in
        /// part1 to part16, a descending one negative.
        /// </summary>
        private DataRow[] Indexes(string idxname)
        {
            // Selecting i.* returns the part1 to part16 columns and tabid, which IndexColumns
            // reads by name.
            return CreateDataSet("select i.*, t.tabname from sysindexes i join systables t on t.tabid = i.tabid where i.idxname = ?", Parameter(idxname)).Tables[0].Rows.Cast<DataRow>().ToArray();
        }

        private string IndexColumns(DataRow index)
        {
            // The table's column numbers and trimmed names are read once per index.
            Dictionary<int, string> names = CreateDataSet("select colno, colname from syscolumns where tabid = ?", Parameter(index["tabid"])).Tables[0].Rows.Cast<DataRow>()
                .ToDictionary(c => Convert.ToInt32(c[0]), c => c[1].ToString().Trim());
            // Zero parts are unused and are skipped. A negative part names the same column
            // descending. For example, part1 = 3 and part2 = -1 give "name3, name1 DESC". A number
            // missing from the table's columns throws KeyNotFoundException.
            return string.Join(", ", Enumerable.Range(1, 16).Select(i => Convert.ToInt32(index["part" + i])).Where(part => part != 0).Select(part => names[Math.Abs(part)] + (part < 0 ? " DESC" : "")));
        }

        private string KeyDefinition(string constraintName)
        {
            // Left joins keep a constraint with no reference. For a foreign key, r.primary gives
            // the referenced constraint, whose index supplies the referenced columns.
            DataTable keys = CreateDataSet("select c.constrtype, c.idxname, t.tabname, r.delrule, p.tabname as ptabname, pc.idxname as pidxname from sysconstraints c join systables t on t.tabid = c.tabid" +
                                           " left join sysreferences r on r.constrid = c.constrid left join sysconstraints pc on pc.constrid = r.primary left join systables p on p.tabid = r.ptabid where c.constrname = ?", Parameter(constraintName)).Tables[0];
            // constrtype 'P' gives PRIMARY KEY. The columns of every index row of that name are
            // concatenated.
            return string.Join("\n", keys.Rows.Cast<DataRow>().Select(k => "ALTER TABLE " + k["tabname"].ToString().Trim() + " ADD CONSTRAINT " + (k["constrtype"].ToString() == "P" ? "PRIMARY" : "FOREIGN") + " KEY (" + string.Concat(Indexes(k["idxname"].ToString()).Select(IndexColumns)) + ")" +
                (k["ptabname"] is DBNull ? "" : " REFERENCES " + k["ptabname"].ToString().Trim() + " (" + string.Concat(Indexes(k["pidxname"].ToString()).Select(IndexColumns)) + ")" + (k["delrule"].ToString() == "C" ? " ON DELETE CASCADE" : "")) +
                " CONSTRAINT " + constraintName + ";"));
        }

        /// <summary>
        /// Primary and foreign keys share one statement form.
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
            // idxtype 'U' adds UNIQUE and clustered 'C' adds CLUSTER. A name shared by indexes on
            // several tables gives one statement each.
            return string.Join("\n", Indexes(constraintName).Select(i => "CREATE " + (i["idxtype"].ToString().Trim() == "U" ? "UNIQUE " : "") + (i["clustered"].ToString().Trim() == "C" ? "CLUSTER " : "") +
                                                                            "INDEX " + constraintName + " ON " + i["tabname"].ToString().Trim() + " (" + IndexColumns(i) + ");"));
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // The sequence is found through the systables row of that name.
            DataTable sequences = CreateDataSet("select s.* from syssequences s join systables t on t.tabid = s.tabid where t.tabname = ?", Parameter(sequenceName)).Tables[0];
            // cycle "1" gives CYCLE, and any other value gives NOCYCLE.
            return string.Join("\n", sequences.Rows.Cast<DataRow>().Select(q => "CREATE SEQUENCE " + sequenceName + " INCREMENT BY " + q["inc_val"] + " START WITH " + q["start_val"] + " MINVALUE " + q["min_val"] + " MAXVALUE " + q["max_val"] +
                                                                               (q["cycle"].ToString().Trim() == "1" ? " CYCLE" : " NOCYCLE") + ";"));
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // The view text is stored in pieces. Joining them in seqno order gives one string, so
            // the list always has one element, and that element is empty when nothing matches.
            if (objtype.IsView)
                return ListModule.OfSeq(new[] { string.Concat(FirstColumn("select v.viewtext from sysviews v join systables t on t.tabid = v.tabid where t.tabname = ? order by v.seqno", name)) });
            // Both D and A pieces are taken, and descending datakey puts the D pieces before the A
            // pieces. Each group stays in seqno order.
            if (objtype.IsTrigger)
                return ListModule.OfSeq(new[] { string.Concat(FirstColumn("select b.data from systrigbody b join systriggers t on t.trigid = b.trigid where t.trigname = ? and b.datakey in ('D', 'A') order by b.datakey desc, b.seqno", name)) });
            // Every other type is read as a procedure, from its 'T' pieces joined in seqno order.
            return ListModule.OfSeq(new[] { string.Concat(FirstColumn("select b.data from sysprocbody b join sysprocedures p on p.procid = b.procid where p.procname = ? and b.datakey = 'T' order by b.seqno", name)) });
        }
    }
}
