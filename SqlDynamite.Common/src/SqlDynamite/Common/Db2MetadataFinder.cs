/*
 * Builds DB2 catalog queries over SYSCAT that find objects by name, by text and by column name,
 * and turns catalog rows into CREATE and ALTER statements. The queries use unnamed ? markers, and
 * Table binds values to them in order. An object name is split at its first dot into a schema
 * value and a name value, which fill the two markers. For the .NET connection type, the IBM
 * DB2Connection is wrapped in Db2Connection. Its provider factory hands out Db2Adapter, whose Fill
 * copies a command's text and parameter values onto a DB2 command and loads the reader into a new
 * DataTable.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using App.DataAccess;
using IBM.Data.DB2;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds DB2 objects in SYSCAT through the Db2QueryBuilder closures; names are
    /// "SCHEMA.NAME".
    /// </summary>
    [Serializable]
    public class Db2MetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The schemas that the searches leave out, as SQL literals, and whether they are set;
        /// Db2QueryBuilder's static constructor sets both.
        /// </summary>
        internal static string system_schemas;

        internal static int system_schemas_set;

        static Db2MetadataFinder()
        {
            // RunClassConstructor runs Db2QueryBuilder's type initializer at most once per
            // application domain. The fields above are therefore set before this class's first
            // use, rather than waiting for Db2QueryBuilder's first member access.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Db2QueryBuilder).TypeHandle);
        }

        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // In the ODBC string, host and port go into separate keys. For example,
            // "db2host:50001" gives Hostname db2host and Port 50001. A bare "db2host" gives Port
            // 50000. A null server gives an empty Hostname.
            if (connectionType.IsODBC)
            {
                // The Server field may end in ":port".
                string[] hostPort = (server ?? "").Split(':');
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Hostname"] = hostPort[0];
                odbc["Port"] = hostPort.Length > 1 ? hostPort[1] : "50000";
                odbc["Protocol"] = "TCPIP";
                odbc["Database"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // This string is for the .NET path, and it keeps the Server field as typed, port
            // included. Null fields become empty strings rather than being left out.
            return new DbConnectionStringBuilder { { "Server", server ?? "" }, { "Database", database ?? "" }, { "UID", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsNET)
            {
                // The DB2 connection goes into the base's connection field through the wrapper and
                // is opened here. Other connection types are left to the base class.
                _connection = new Db2Connection(new DB2Connection(connectionString));
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private DataTable Table(string query, params object[] values)
        {
            // The ? markers are positional, so values must come in the order of their markers.
            // Tables[0] is the one result set.
            return CreateDataSet(query, values.Select(Parameter).ToArray()).Tables[0];
        }

        /// <summary>
        /// The first column of a query on a "SCHEMA.NAME" object, whose parts fill its two markers.
        /// </summary>
        private FSharpList<string> FirstColumn(string query, string name)
        {
            // Splitting with a count of 2 keeps any later dots in the name: "S.A.B" gives "S" and
            // "A.B". A name with no dot gives one part, and parts[1] throws
            // IndexOutOfRangeException.
            string[] parts = name.Split(new[] { '.' }, 2);
            DataTable table = Table(query, parts[0], parts[1]);
            // As with every closure in this class, the collector starts from the row count and an
            // empty list.
            return new Db2QueryBuilder.NameCollector(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // The search becomes a LIKE pattern matched anywhere. When case is ignored, it is
            // lowered to match the lower(name) side of the script, so "Emp" becomes "%emp%".
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        protected override DbParameter[] BodyParameters(string search, bool caseSensitive)
        {
            // The text search hands searchStr to SearchQueryBuilder itself, so no values are bound
            // for it here.
            return new DbParameter[0];
        }

        /// <summary>
        /// Returns the same two columns as the real queries but no rows (1 = 0). It reads from
        /// SYSIBM.SYSDUMMY1 so it is a complete select that can stand in for the object parts.
        /// </summary>
        private const string Nothing = "select cast(null as varchar(1)) as name, cast(null as varchar(1)) as type from SYSIBM.SYSDUMMY1 where 1 = 0";

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // This filter closes the derived table that the returned script opens. It has one ?
            // marker, which gets the single value from SearchParameters, and it sorts by type,
            // then name.
            string filter = ") as objects where " + (caseSensitive ? "name" : "lower(name)") + " like ? order by 2, 1";
            // The list starts with only the filter, so a length of 1 means no type added a part.
            // For example, with no types the script is "select name, type from (" + Nothing +
            // filter, which finds nothing.
            FSharpList<string> parts = new Db2QueryBuilder.ObjectQueryBuilder(types, filter).Invoke(types.Length, FSharpList<string>.Cons(filter, FSharpList<string>.Empty));
            return parts.Length == 1 ? "select name, type from (" + Nothing + filter : "select name, type from (" + string.Concat(parts);
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            FSharpList<string> parts = new Db2QueryBuilder.SearchQueryBuilder(types, searchStr, caseSensitive).Invoke(types.Length, FSharpList<string>.Empty);
            // When no type gives a part, the empty select is returned. Otherwise the parts are
            // joined and sorted by type, then name.
            return parts.IsEmpty ? Nothing : string.Concat(parts) + " order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Matches column names in two groups. The first is base tables (TYPE 'T'), named as
            // schema.table. The second is primary and foreign keys, named as schema.constraint and
            // labelled by kind. DISTINCT keeps an object once when several of its columns match.
            // TRIM drops blanks from the schema before the dot.
            return "select distinct name, type from (select TRIM(c.TABSCHEMA) || '.' || c.TABNAME as name, 'TABLE' as type, c.COLNAME as column_name from SYSCAT.COLUMNS c join SYSCAT.TABLES t on t.TABSCHEMA = c.TABSCHEMA and t.TABNAME = c.TABNAME where t.TYPE = 'T'" +
                   " union all select TRIM(k.TABSCHEMA) || '.' || k.CONSTNAME, case t.TYPE when 'P' then 'PRIMARY KEY' else 'FOREIGN KEY' end, k.COLNAME from SYSCAT.KEYCOLUSE k join SYSCAT.TABCONST t on t.TABSCHEMA = k.TABSCHEMA and t.CONSTNAME = k.CONSTNAME where t.TYPE in ('P', 'F'))" +
                   " as columns where " + (caseSensitive ? "column_name" : "lower(column_name)") + " like ? order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            string[] parts = name.Split(new[] { '.' }, 2);
            // Column rows are in COLNO order. These column names are what the ColumnDefinition
            // closure reads in Compose.
            DataTable fields = Table("select COLNAME as column_name, TYPENAME as type_name, LENGTH as length, SCALE as scale, NULLS as nullable from SYSCAT.COLUMNS where TABSCHEMA = ? and TABNAME = ? order by COLNO", parts[0], parts[1]);
            // Gives one row per primary or unique constraint, with its columns listed in COLSEQ
            // order. For example, PK_EMP on ID and DEPT gives "CONSTRAINT PK_EMP PRIMARY KEY (ID,
            // DEPT)". Ordering by TYPE puts 'P' before 'U'.
            DataTable keys = Table("select 'CONSTRAINT ' || t.CONSTNAME || case t.TYPE when 'P' then ' PRIMARY KEY (' else ' UNIQUE (' end || LISTAGG(k.COLNAME, ', ') WITHIN GROUP (ORDER BY k.COLSEQ) || ')'" +
                                   " from SYSCAT.TABCONST t join SYSCAT.KEYCOLUSE k on k.TABSCHEMA = t.TABSCHEMA and k.CONSTNAME = t.CONSTNAME where t.TYPE in ('P', 'U') and t.TABSCHEMA = ? and t.TABNAME = ? group by t.TYPE, t.CONSTNAME order by t.TYPE, t.CONSTNAME", parts[0], parts[1]);
            // The order fields, keys is the order in which Compose takes them.
            return ListModule.OfArray(new[] { fields, keys });
        }

        /// <summary>
        /// CREATE TABLE from the SYSCAT.COLUMNS lines of the closure and the key clauses.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Each key clause is added on its own line after the column lines. TrimEnd then
            // removes the trailing comma of whichever line is last. The statement is closed
            // without a semicolon, and checks is not read.
            FSharpList<string> columns = new Db2QueryBuilder.ColumnDefinitionList(fields, new Db2QueryBuilder.ColumnDefinition()).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // Every line ends in a comma; the last one drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns) + string.Concat(keys.Rows.Cast<DataRow>().Select(k => "\n\t" + k[0] + ","))).TrimEnd(',') + "\n)";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // Views and triggers match the first part of the name against OWNER. Routines match it
            // against ROUTINESCHEMA.
            if (objtype.IsView)
                return FirstColumn("select TEXT from SYSCAT.VIEWS where OWNER = ? and VIEWNAME = ?", name);
            if (objtype.IsTrigger)
                return FirstColumn("select TEXT from SYSCAT.TRIGGERS where OWNER = ? and TRIGNAME = ?", name);
            // Any type that is neither view nor trigger is looked up as a routine: functions as
            // 'F', everything else as 'P'.
            return FirstColumn("select TEXT from SYSCAT.ROUTINES where ROUTINESCHEMA = ? and ROUTINENAME = ? and ROUTINETYPE = '" + (objtype.IsFunction ? "F" : "P") + "'", name);
        }

        private string KeyDefinition(string constraintName)
        {
            // Grouping gives one ALTER TABLE per constraint. The REFERENCES row comes from a left
            // join, so max() is needed under the GROUP BY, and coalesce turns a missing reference
            // into ''. For example, PK_T on ID in S.T gives "ALTER TABLE S.T ADD CONSTRAINT PK_T
            // PRIMARY KEY (ID);". If there is no matching row, the result is "".
            return string.Join("\n", FirstColumn("select 'ALTER TABLE ' || TRIM(t.TABSCHEMA) || '.' || t.TABNAME || ' ADD CONSTRAINT ' || t.CONSTNAME || case t.TYPE when 'P' then ' PRIMARY KEY (' when 'U' then ' UNIQUE (' else ' FOREIGN KEY (' end" +
                " || LISTAGG(k.COLNAME, ', ') WITHIN GROUP (ORDER BY k.COLSEQ) || ')' || coalesce(max(' REFERENCES ' || TRIM(r.REFTABSCHEMA) || '.' || r.REFTABNAME || ' (' || TRIM(r.PK_COLNAMES) || ')'), '') || ';'" +
                " from SYSCAT.TABCONST t join SYSCAT.KEYCOLUSE k on k.TABSCHEMA = t.TABSCHEMA and k.CONSTNAME = t.CONSTNAME left join SYSCAT.REFERENCES r on r.TABSCHEMA = t.TABSCHEMA and r.CONSTNAME = t.CONSTNAME" +
                " where t.TABSCHEMA = ? and t.CONSTNAME = ? group by t.TABSCHEMA, t.TABNAME, t.CONSTNAME, t.TYPE", constraintName));
        }

        /// <summary>
        /// Primary keys, foreign keys and indexes all share one statement, built from the
        /// SYSCAT.TABCONST row of that name.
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

        public override string GetSequenceDefinition(string sequenceName)
        {
            // The sequence is matched on OWNER and SEQNAME. CYCLE 'Y' gives CYCLE, and any other
            // value gives NO CYCLE.
            return string.Join("\n", FirstColumn("select 'CREATE SEQUENCE ' || TRIM(SEQSCHEMA) || '.' || SEQNAME || ' START WITH ' || START || ' INCREMENT BY ' || INCREMENT || ' MINVALUE ' || MINVALUE || ' MAXVALUE ' || MAXVALUE ||" +
                " case CYCLE when 'Y' then ' CYCLE' else ' NO CYCLE' end || ';' from SYSCAT.SEQUENCES where OWNER = ? and SEQNAME = ?", sequenceName));
        }

        /// <summary>
        /// Mono's IBM.Data.DB2 predates DbConnection: this holds its connection where the base
        /// keeps one. Its commands only carry a script and its values (an unattached OdbcCommand
        /// and OdbcParameters); its data adapter runs them on the DB2 connection.
        /// </summary>
        private sealed class Db2Connection : DbConnection
        {
            private readonly DB2Connection _db2;

            public Db2Connection(DB2Connection db2)
            {
                _db2 = db2;
            }

            /// <summary>
            /// State, Open, Close and the connection string all pass straight to the DB2
            /// connection, so the base sees its real state.
            /// </summary>
            public override string ConnectionString { get => _db2.ConnectionString; set => _db2.ConnectionString = value; }
            public override string Database => _db2.Database;
            public override string DataSource => "";
            public override string ServerVersion => "";
            public override ConnectionState State => _db2.State;
            public override void Open() => _db2.Open();
            public override void Close() => _db2.Close();
            public override void ChangeDatabase(string databaseName) => _db2.ChangeDatabase(databaseName);
            /// <summary>
            /// Transactions cannot be started through this wrapper.
            /// </summary>
            protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => throw new NotSupportedException();
            /// <summary>
            /// The command is never attached to a connection. Only its text and parameters are read
            /// later, in Db2Adapter.Fill.
            /// </summary>
            protected override DbCommand CreateDbCommand() => new OdbcCommand();
            /// <summary>
            /// Each access makes a new factory, but every factory is bound to the same DB2
            /// connection. Any adapter it creates therefore runs on this connection.
            /// </summary>
            protected override DbProviderFactory DbProviderFactory => new Db2Factory(_db2);
        }

        private sealed class Db2Factory : DbProviderFactory
        {
            private readonly DB2Connection _db2;

            public Db2Factory(DB2Connection db2)
            {
                _db2 = db2;
            }

            /// <summary>
            /// The data adapter is the only object this factory overrides.
            /// </summary>
            public override DbDataAdapter CreateDataAdapter() => new Db2Adapter(_db2);
        }

        private sealed class Db2Adapter : DbDataAdapter
        {
            private readonly DB2Connection _db2;

            public Db2Adapter(DB2Connection db2)
            {
                _db2 = db2;
            }

            /// <summary>
            /// Reads every row of the first result. startRecord, maxRecords and behavior are not
            /// applied.
            /// </summary>
            protected override int Fill(DataSet dataSet, int startRecord, int maxRecords, string srcTable, IDbCommand command, CommandBehavior behavior)
            {
                // The script is run on a new command from the DB2 connection, not on the command
                // passed in.
                IDbCommand db2 = _db2.CreateCommand();
                db2.CommandText = command.CommandText;
                // Only each parameter's Value is copied, in collection order, which suits the
                // positional ? markers. Names and types are not copied.
                foreach (IDataParameter value in command.Parameters)
                {
                    IDbDataParameter parameter = db2.CreateParameter();
                    parameter.Value = value.Value;
                    db2.Parameters.Add(parameter);
                }
                using (IDataReader reader = db2.ExecuteReader())
                {
                    // The table is named srcTable and added to the data set. A caller that reads
                    // Tables[0] of a new data set gets this table.
                    var table = new DataTable(srcTable);
                    table.Load(reader);
                    dataSet.Tables.Add(table);
                    // Returns the number of rows loaded, which is what the caller of Fill expects.
                    return table.Rows.Count;
                }
            }
        }
    }
}
