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
            if (connectionType.IsNET)
            {
                _connection = new SAConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private DataTable Table(string query, string name)
        {
            return CreateDataSet(query, Parameter(name)).Tables[0];
        }

        private FSharpList<string> FirstColumn(string query, string name)
        {
            DataTable table = Table(query, name);
            return new ScriptGenerator.ColumnNameCollector(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        private static string Like(string column, bool caseSensitive)
        {
            return (caseSensitive ? column : "lower(" + column + ")") + " like ?";
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            string objects = "select name, type from dbo.sysobjects where (1 = 0" + string.Concat(new ScriptGenerator.TypeConditionBuilder(types).Invoke(types.Length, FSharpList<string>.Empty)) + ")";
            if (ListModule.Exists(new ScriptGenerator.IsSequenceType(), types))
                objects += " union all select sequence_name, 'SEQUENCE' from SYS.SYSSEQUENCE";
            if (ListModule.Exists(new ScriptGenerator.IsUserType(), types))
                objects += " union all select type_name, 'TYPE' from SYS.SYSUSERTYPE";
            if (ListModule.Exists(new ScriptGenerator.IsJobObject(), types))
                objects += " union all select event_name, 'JOB' from SYS.SYSEVENT";
            return "select name, type from (" + objects + ") as objects where " + Like("name", caseSensitive) + " order by 2, 1";
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            return "select distinct o.name, o.type from dbo.sysobjects o join dbo.syscomments c on c.id = o.id where o.type in (null" +
                   string.Concat(new ScriptGenerator.TypeCodeListBuilder(types).Invoke(types.Length, FSharpList<string>.Empty)) + ") and " + Like("c.text", caseSensitive) + " order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            return "select distinct t.table_name as name, 'TABLE' as type from SYS.SYSTAB t join SYS.SYSTABCOL c on c.table_id = t.table_id where t.table_type = 1 and t.creator = user_id() and " + Like("c.column_name", caseSensitive) + " order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            return FSharpList<DataTable>.Cons(Table("select c.column_name, d.domain_name as ss_type_name, c.width, c.scale, c.nulls, c.column_type, c.\"default\" from SYS.SYSTABCOL c join SYS.SYSTAB t on t.table_id = c.table_id" +
                                                    " join SYS.SYSDOMAIN d on d.domain_id = c.domain_id where t.table_name = ? order by c.column_id", name), FSharpList<DataTable>.Empty);
        }

        /// <summary>
        /// CREATE TABLE from the closure's column lines.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            FSharpList<string> columns = new ScriptGenerator.DefinitionListBuilder(fields, new ScriptGenerator.ColumnDefinitionFormatter()).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // Every line ends in a comma; the last one drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns)).TrimEnd(',') + "\n)";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            if (objtype.IsView)
                return FirstColumn("select v.view_def from SYS.SYSVIEW v join SYS.SYSTAB t on t.object_id = v.view_object_id where t.table_name = ?", name);
            if (objtype.IsTrigger)
                return FirstColumn("select trigger_defn from SYS.SYSTRIGGER where trigger_name = ?", name);
            return FirstColumn("select proc_defn from SYS.SYSPROCEDURE where proc_name = ?", name);
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            return string.Join("\n", FirstColumn("select 'CREATE SEQUENCE ' || sequence_name || ' START WITH ' || start_with || ' INCREMENT BY ' || increment_by || ' MINVALUE ' || min_value || ' MAXVALUE ' || max_value || ';' from SYS.SYSSEQUENCE where sequence_name = ?", sequenceName));
        }

        public override string GetJobDefinition(string jobName)
        {
            return string.Join("\n", FirstColumn("select source from SYS.SYSEVENT where event_name = ?", jobName));
        }
    }
}
