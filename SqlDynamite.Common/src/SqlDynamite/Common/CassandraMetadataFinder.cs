using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Cassandra;
using DatabaseScripting;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the tables, user types and functions of a Cassandra keyspace in system_schema, and
    /// writes their CQL from the ColumnDefinitionBuilders closures.
    /// </summary>
    [Serializable]
    public class CassandraMetadataFinder : MetadataFinder
    {
        [NonSerialized]
        private ISession _session;

        private string _keyspace;

        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The Server field may end in ":port".
            string[] hostPort = (server ?? "").Split(':');
            return new DbConnectionStringBuilder { { "Contact Points", hostPort[0] }, { "Port", hostPort.Length > 1 ? hostPort[1] : "9042" }, { "Default Keyspace", database ?? "" }, { "Username", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            var fields = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // The builder leaves out the fields that are empty.
            string Field(string key) => fields.TryGetValue(key, out object value) ? value.ToString() : "";
            Builder builder = Cluster.Builder().AddContactPoint(Field("Contact Points")).WithPort(int.Parse(Field("Port")));
            if (Field("Username") != "")
                builder = builder.WithCredentials(Field("Username"), Field("Password"));
            _keyspace = Field("Default Keyspace");
            _session = builder.Build().Connect(_keyspace == "" ? null : _keyspace);
        }

        /// <summary>
        /// The rows of a CQL statement with its values bound, as a table of the named columns.
        /// </summary>
        private DataTable Query(string cql, string[] columns, params object[] values)
        {
            var table = new DataTable();
            foreach (string column in columns)
                table.Columns.Add(column, typeof(object));
            foreach (Row row in _session.Execute(new SimpleStatement(cql, values)))
                table.Rows.Add(columns.Select(c => row.GetValue<object>(c)).ToArray());
            return table;
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            DataTable keyspaces = Query("select keyspace_name from system_schema.keyspaces", new[] { "keyspace_name" });
            return new DatabaseNameLists.TrimmedColumnListBuilder(keyspaces).Invoke(keyspaces.Rows.Count, FSharpList<string>.Empty);
        }

        /// <summary>
        /// The tables, user types and functions of the keyspace whose name holds search. CQL has
        /// no LIKE on the schema tables, so the names are matched here.
        /// </summary>
        public override FSharpList<Tuple<string, ObjectType, string>> FindByName(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            var kinds = new[] { Tuple.Create(ObjectType.TABLE, "table_name", "tables"), Tuple.Create(ObjectType.TYPE, "type_name", "types"), Tuple.Create(ObjectType.FUNCTION, "function_name", "functions") };
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            return ListModule.OfSeq(kinds.Where(k => types.Contains(k.Item1)).SelectMany(k =>
                Query("select " + k.Item2 + " from system_schema." + k.Item3 + " where keyspace_name = ?", new[] { k.Item2 }, _keyspace).Rows.Cast<DataRow>()
                    .Select(r => r[0].ToString()).Distinct().Where(n => n.IndexOf(search, comparison) >= 0).Select(n => Tuple.Create(n, k.Item1, _keyspace))));
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            return FSharpList<DataTable>.Cons(Query("select column_name, type, kind, position from system_schema.columns where keyspace_name = ? and table_name = ?", new[] { "column_name", "type", "kind", "position" }, _keyspace, name), FSharpList<DataTable>.Empty);
        }

        /// <summary>
        /// CREATE TABLE from the table's columns (column_name, type, kind, position): the column
        /// lines, then the partition key columns and the clustering columns in their order.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            FSharpList<string> columns = new ColumnDefinitionBuilders.ColumnDefinitionListBuilder(fields, new ColumnDefinitionBuilders.ColumnDefinitionFormatter()).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            Func<string, IEnumerable<string>> key = kind => fields.Rows.Cast<DataRow>().Where(r => r["kind"].ToString() == kind).OrderBy(r => Convert.ToInt32(r["position"])).Select(r => r["column_name"].ToString());
            string clustering = string.Concat(key("clustering").Select(c => ", " + c));
            return "CREATE TABLE " + tablename + " (" + string.Concat(columns) + "\n\tPRIMARY KEY ((" + string.Join(", ", key("partition_key")) + ")" + clustering + ")\n);";
        }

        public override string GetTypeDefinition(string typeName)
        {
            return ComposeType(typeName, Query("select field_names, field_types from system_schema.types where keyspace_name = ? and type_name = ?", new[] { "field_names", "field_types" }, _keyspace, typeName));
        }

        /// <summary>
        /// CREATE TYPE from the field names and types of a system_schema.types row.
        /// </summary>
        public string ComposeType(string typename, DataTable fields)
        {
            return string.Join("\n", fields.Rows.Cast<DataRow>().Select(row =>
            {
                string[] names = ((IEnumerable<string>)row["field_names"]).ToArray();
                return new ColumnDefinitionBuilders.FieldSignatureJoiner(names, ((IEnumerable<string>)row["field_types"]).ToArray()).Invoke(names.Length, "CREATE TYPE " + typename + " (") + "\n);";
            }));
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            DataTable functions = Query("select argument_names, argument_types, return_type, language, body, called_on_null_input from system_schema.functions where keyspace_name = ? and function_name = ?",
                new[] { "argument_names", "argument_types", "return_type", "language", "body", "called_on_null_input" }, _keyspace, name);
            return ListModule.OfSeq(functions.Rows.Cast<DataRow>().Select(f => ComposeFunction(name, f)));
        }

        /// <summary>
        /// CREATE FUNCTION from a system_schema.functions row; each overload is a script of its own.
        /// </summary>
        public string ComposeFunction(string name, DataRow function)
        {
            string[] argumentTypes = ((IEnumerable<string>)function["argument_types"]).ToArray();
            FSharpList<string> types = new ColumnDefinitionBuilders.ArgumentTypeListBuilder(argumentTypes).Invoke(argumentTypes.Length, FSharpList<string>.Empty);
            IEnumerable<string> arguments = ((IEnumerable<string>)function["argument_names"]).Zip(types, (n, t) => n + " " + t);
            return "CREATE FUNCTION " + name + " (" + string.Join(", ", arguments) + ")\n\t" + (Convert.ToBoolean(function["called_on_null_input"]) ? "CALLED" : "RETURNS NULL") +
                   " ON NULL INPUT\n\tRETURNS " + function["return_type"] + "\n\tLANGUAGE " + function["language"] + "\n\tAS $$" + function["body"] + "$$;\n";
        }
    }
}
