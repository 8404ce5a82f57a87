using System;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using App.DataAccess;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// The base of every server's finder: it holds the connection, runs the scripts a subclass
    /// builds, and turns their rows into the (name, type, database) lists the front ends show.
    /// </summary>
    [Serializable]
    public abstract class MetadataFinder
    {
        public DbConnection _connection;

        /// <summary>
        /// The rest of the assembly-qualified names of the OLE DB types, which are loaded by name.
        /// </summary>
        protected const string OleDbAssemblyQualifiedName = ", System.Data, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089";

        /// <summary>
        /// Maps the type text of a search row, a server's type code or a word, to an ObjectType.
        /// Spaces count as underscores and case is ignored, so "FOREIGN KEY", "foreign_key" and
        /// "F" all give FOREIGN_KEY. Text that names no kind throws ArgumentException.
        /// </summary>
        public static ObjectType String2ObjectType(string type)
        {
            switch (type.Trim().ToUpperInvariant().Replace(' ', '_'))
            {
                case "U": case "S": case "TABLE": case "BASE_TABLE":
                    return ObjectType.TABLE;
                case "PK": case "PRIMARY_KEY":
                    return ObjectType.PRIMARY_KEY;
                case "F": case "FK": case "RI": case "FOREIGN_KEY":
                    return ObjectType.FOREIGN_KEY;
                case "UQ": case "UNIQUE": case "INDEX":
                    return ObjectType.INDEX;
                case "SO": case "SEQUENCE":
                    return ObjectType.SEQUENCE;
                case "P": case "PC": case "X": case "XP": case "RF": case "PROCEDURE":
                    return ObjectType.PROCEDURE;
                case "FN": case "IF": case "TF": case "FS": case "FT": case "AF": case "SF": case "FUNCTION":
                    return ObjectType.FUNCTION;
                case "V": case "VIEW":
                    return ObjectType.VIEW;
                case "TR": case "TA": case "TRIGGER":
                    return ObjectType.TRIGGER;
                case "PACKAGE": case "PACKAGE_BODY":
                    return ObjectType.PACKAGE;
                case "SN": case "SYNONYM":
                    return ObjectType.SYNONYM;
                case "TT": case "TYPE":
                    return ObjectType.TYPE;
                case "JOB":
                    return ObjectType.JOB;
                case "REPORT":
                    return ObjectType.REPORT;
                case "SQ": case "SERVICE": case "SERVICE_QUEUE": case "SERVICE_MESSAGE_TYPE": case "SERVICE_CONTRACT":
                case "ROUTE": case "REMOTE_SERVICE_BINDING": case "SERVICE_BROKER_PRIORITY":
                    return ObjectType.SERVICE_QUEUE;
                case "COMPUTED_COLUMN":
                    return ObjectType.COMPUTED_COLUMN;
                default:
                    throw new ArgumentException("Unknown object type: " + type, nameof(type));
            }
        }

        /// <summary>
        /// Runs a script on the open connection; each result set becomes one table.
        /// </summary>
        public DataSet CreateDataSet(string query)
        {
            return CreateDataSet(query, new DbParameter[0]);
        }

        /// <summary>
        /// Runs a script that takes values as parameters.
        /// </summary>
        public DataSet CreateDataSet(string query, params DbParameter[] parameters)
        {
            using (DbCommand command = _connection.CreateCommand())
            {
                command.CommandText = query;
                command.Parameters.AddRange(parameters);
                // Mono's OdbcConnection names no provider factory.
                DbDataAdapter adapter = _connection is OdbcConnection ? new OdbcDataAdapter() : DbProviderFactories.GetFactory(_connection).CreateDataAdapter();
                adapter.SelectCommand = command;
                var dataSet = new DataSet();
                adapter.Fill(dataSet);
                return dataSet;
            }
        }

        /// <summary>
        /// The prefix of a named parameter marker of the finder's provider.
        /// </summary>
        protected virtual string MarkerPrefix => "@";

        /// <summary>
        /// The parameter marker of the connection for the parameter name: ODBC's are positional.
        /// </summary>
        protected string Marker(string name)
        {
            return _connection is OdbcConnection ? "?" : MarkerPrefix + name;
        }

        /// <summary>
        /// A parameter of the connection's provider; a positional one has no name.
        /// </summary>
        protected DbParameter Parameter(string name, object value)
        {
            DbParameter parameter = _connection.CreateCommand().CreateParameter();
            if (name != null)
                parameter.ParameterName = name;
            parameter.Value = value;
            return parameter;
        }

        protected DbParameter Parameter(object value)
        {
            return Parameter(null, value);
        }

        /// <summary>
        /// The connection string for these fields; "" where the finder has none for the
        /// connection type.
        /// </summary>
        public virtual string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            return "";
        }

        /// <summary>
        /// Opens _connection. The base opens ODBC and OLE DB; a finder with a .NET provider
        /// overrides this for it.
        /// </summary>
        public virtual void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsODBC)
                _connection = new OdbcConnection(connectionString);
            else if (connectionType.IsOLEDB)
                _connection = (DbConnection)Activator.CreateInstance(
                    Type.GetType("System.Data.OleDb.OleDbConnection" + OleDbAssemblyQualifiedName), connectionString);
            else
                throw new NotSupportedException(GetType().Name + " has no .NET connection");
            _connection.Open();
        }

        /// <summary>
        /// The first column of the connection's schema collection scname, in table order.
        /// </summary>
        public virtual FSharpList<string> GetDatabaseList(string scname)
        {
            DataTable schema = _connection.GetSchema(scname);
            return new MetadataListBuilders.SchemaRowValueListBuilder(schema).Invoke(schema.Rows.Count, FSharpList<string>.Empty);
        }

        public virtual string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks) { return ""; }
        public virtual FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype) { return FSharpList<DataTable>.Empty; }
        public virtual FSharpList<string> GetTextColumns(string name, ObjectType objtype) { return FSharpList<string>.Empty; }
        public virtual string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive) { return ""; }
        public virtual string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive) { return ""; }
        public virtual string GenerateSearchScript(string search, bool caseSensitive) { return ""; }
        public virtual string GetForeignKeyDefinition(string constraintName) { return ""; }
        public virtual string GetPrimaryKeyDefinition(string constraintName) { return ""; }
        public virtual string GetIndexDefinition(string constraintName) { return ""; }
        public virtual string GetSequenceDefinition(string sequenceName) { return ""; }
        public virtual string GetSynonymDefinition(string synonymName) { return ""; }
        public virtual string GetTypeDefinition(string typeName) { return ""; }
        public virtual string GetJobDefinition(string jobName) { return ""; }
        public virtual string GetReportDefinition(string reportName) { return ""; }
        public virtual string GetExtendedProcedureDefinition(string procName) { return ""; }
        public virtual string GetExtendedTriggerDefinition(string triggerName) { return ""; }

        /// <summary>
        /// The values of the parameters that a finder's name and column scripts name; none where
        /// the script holds the search text itself.
        /// </summary>
        protected virtual DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            return new DbParameter[0];
        }

        /// <summary>
        /// The values of the parameters that a finder's body script names; the search's by
        /// default, none where closures write the search text into the script.
        /// </summary>
        protected virtual DbParameter[] BodyParameters(string search, bool caseSensitive)
        {
            return SearchParameters(search, caseSensitive);
        }

        /// <summary>
        /// The values of the parameters that a finder's column script names; the search's by
        /// default.
        /// </summary>
        protected virtual DbParameter[] ColumnParameters(string search, bool caseSensitive)
        {
            return SearchParameters(search, caseSensitive);
        }

        /// <summary>
        /// The objects of the given kinds whose name holds search.
        /// </summary>
        public virtual FSharpList<Tuple<string, ObjectType, string>> FindByName(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            DataRowCollection rows = CreateDataSet(GenerateNameScript(search, types, caseSensitive), SearchParameters(search, caseSensitive)).Tables[0].Rows;
            return new MetadataListBuilders.NameSearchListBuilder { @this = this, list = rows }.Invoke(rows.Count, FSharpList<Tuple<string, ObjectType, string>>.Empty);
        }

        /// <summary>
        /// The objects of the given kinds whose body text holds search; a finder without a body
        /// script finds nothing.
        /// </summary>
        public virtual FSharpList<Tuple<string, ObjectType, string>> FindByBody(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            string script = GetNameByTextColumns(search, types, caseSensitive);
            if (script.Length == 0)
                return FSharpList<Tuple<string, ObjectType, string>>.Empty;
            DataRowCollection rows = CreateDataSet(script, BodyParameters(search, caseSensitive)).Tables[0].Rows;
            return new MetadataListBuilders.BodySearchListBuilder { @this = this, list = rows }.Invoke(rows.Count, FSharpList<Tuple<string, ObjectType, string>>.Empty);
        }

        /// <summary>
        /// The tables and keys with a column whose name holds search; a finder without a column
        /// script finds nothing.
        /// </summary>
        public virtual FSharpList<Tuple<string, ObjectType, string>> FindByColumn(string search, bool caseSensitive)
        {
            string script = GenerateSearchScript(search, caseSensitive);
            if (script.Length == 0)
                return FSharpList<Tuple<string, ObjectType, string>>.Empty;
            DataRowCollection rows = CreateDataSet(script, ColumnParameters(search, caseSensitive)).Tables[0].Rows;
            return new MetadataListBuilders.ColumnSearchListBuilder { @this = this, rows = rows }.Invoke(rows.Count, FSharpList<Tuple<string, ObjectType, string>>.Empty);
        }

        /// <summary>
        /// The definition script of a found object. A procedure, function or trigger with no body
        /// text is an extended one.
        /// </summary>
        public string GetDefinition(string name, ObjectType type)
        {
            if (type.IsTable)
            {
                FSharpList<DataTable> tables = GetDefColumns(name, type);
                return Compose(name, tables.Length > 0 ? tables[0] : null, tables.Length > 1 ? tables[1] : null, tables.Length > 2 ? tables[2] : null);
            }
            if (type.IsPrimaryKey) return GetPrimaryKeyDefinition(name);
            if (type.IsForeignKey) return GetForeignKeyDefinition(name);
            if (type.IsIndex) return GetIndexDefinition(name);
            if (type.IsSequence) return GetSequenceDefinition(name);
            if (type.IsSynonym) return GetSynonymDefinition(name);
            if (type.IsType) return GetTypeDefinition(name);
            if (type.IsJob) return GetJobDefinition(name);
            if (type.IsReport) return GetReportDefinition(name);
            string text = string.Join("", GetTextColumns(name, type));
            if (text.Length == 0 && (type.IsProcedure || type.IsFunction)) return GetExtendedProcedureDefinition(name);
            if (text.Length == 0 && type.IsTrigger) return GetExtendedTriggerDefinition(name);
            return text;
        }
    }
}
