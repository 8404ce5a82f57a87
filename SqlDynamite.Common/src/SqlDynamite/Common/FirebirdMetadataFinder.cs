/*
 * Builds Firebird queries over the rdb$ system tables to find objects and to turn catalog rows
 * into DDL. Every name value is bound to a named marker made by Marker("name"), and the search
 * text to Marker("search"). The name and text searches come from ScriptBuilders closures joined by
 * Union, while the column-name search is written here. GetDefColumns returns fields, keys and
 * checks in the order Compose takes them. The SQL type expressions are shared by procedure
 * parameters and domains, and TypeName and SubTypeName also feed the column rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using DatabaseScripting;
using FirebirdSql.Data.FirebirdClient;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds Firebird objects in the rdb$ tables of a database file on a server. The name and body
    /// searches and the column lines are the ScriptBuilders closures; names are the catalog's, in
    /// upper case.
    /// </summary>
    [Serializable]
    public class FirebirdMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The type of the rdb$fields row f, without its size: the base type, and the kind of
        /// number or blob its sub type makes of it.
        /// </summary>
        private const string TypeName = "case f.rdb$field_type when 7 then 'SMALLINT' when 8 then 'INTEGER' when 16 then 'BIGINT' when 10 then 'FLOAT' when 27 then 'DOUBLE PRECISION'" +
                                        " when 12 then 'DATE' when 13 then 'TIME' when 35 then 'TIMESTAMP' when 14 then 'CHAR' when 37 then 'VARCHAR' when 261 then 'BLOB' when 23 then 'BOOLEAN' end";

        /// <summary>
        /// Yields null for any pair it does not name, so SizedTypeName's coalesce falls back to
        /// TypeName. For example, type 8 with sub type 2 gives DECIMAL, and type 8 with sub type 0
        /// gives INTEGER.
        /// </summary>
        private const string SubTypeName = "case when f.rdb$field_type in (7, 8, 16) and f.rdb$field_sub_type = 1 then 'NUMERIC' when f.rdb$field_type in (7, 8, 16) and f.rdb$field_sub_type = 2 then 'DECIMAL'" +
                                           " when f.rdb$field_type = 261 and f.rdb$field_sub_type = 1 then 'BLOB SUB_TYPE TEXT' end";

        /// <summary>
        /// The type of the rdb$fields row f with its length, or its precision and scale.
        /// </summary>
        private const string SizedTypeName = "trim(coalesce(" + SubTypeName + ", " + TypeName + ")) || case when f.rdb$field_type in (14, 37) then '(' || f.rdb$character_length || ')'" +
                                             " when f.rdb$field_type in (7, 8, 16) and f.rdb$field_sub_type in (1, 2) then '(' || f.rdb$field_precision || ', ' || (0 - f.rdb$field_scale) || ')' else '' end";

        /// <summary>
        /// For example, "fbhost:3051" gives Dbname "fbhost:3051:" + database on ODBC. The native
        /// builder gets DataSource fbhost and Port 3051.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // The Server field may end in ":port".
            string[] hostPort = (server ?? "").Split(':');
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                // ODBC takes host, optional port and database file as one Dbname of the form
                // server:database, so the server is used as typed.
                odbc["Dbname"] = server + ":" + database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            var builder = new FbConnectionStringBuilder { DataSource = hostPort[0], Database = database ?? "", UserID = user ?? "", Password = password ?? "" };
            // The dialog asks for a connection string while the port is being typed.
            if (hostPort.Length > 1 && int.TryParse(hostPort[1], out int port))
                builder.Port = port;
            // When no port parses, the builder keeps its own default port.
            return builder.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsNET)
            {
                // The Firebird client connection is kept in the base's connection field and opened
                // here. Other connection types go to the base class.
                _connection = new FbConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private DataTable Table(string query, string name)
        {
            // Every query given to Table has exactly one Marker("name") marker, bound to name.
            return CreateDataSet(query, Parameter("name", name)).Tables[0];
        }

        private FSharpList<string> FirstColumn(string query, string name)
        {
            DataTable table = Table(query, name);
            // The rows go to ScriptBuilders' NameListBuilder, which starts from the row count and
            // an empty list.
            return new ScriptBuilders.NameListBuilder(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // The search text is bound unchanged, with no wildcards added. GenerateSearchScript
            // casts it to varchar(63) and matches it with position or containing.
            return new[] { Parameter("search", search) };
        }

        /// <summary>
        /// The parts of the closures joined; with none, a script that finds nothing.
        /// </summary>
        private static string Union(FSharpList<string> parts)
        {
            // With no parts, the result is a select that has the same name and typ columns but no
            // rows. Otherwise the parts are wrapped in a derived table, made distinct, and sorted
            // by type, then name.
            return parts.IsEmpty
                ? "select cast(null as varchar(63)) as name, cast(null as varchar(20)) as typ from rdb$database where 1 = 0"
                : "select distinct name, typ from (" + string.Concat(parts) + ") order by 2, 1";
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The search text and case choice go into the closure itself, and Union wraps its
            // parts.
            return Union(new ScriptBuilders.NameSearchQueryBuilder(types, search, caseSensitive).Invoke(types.Length, FSharpList<string>.Empty));
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // As with the name search, an empty set of parts gives the query that finds nothing.
            return Union(new ScriptBuilders.SourceSearchQueryBuilder(types, searchStr, caseSensitive).Invoke(types.Length, FSharpList<string>.Empty));
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // containing ignores case; position doesn't.
            string match = caseSensitive ? "position(cast(" + Marker("search") + " as varchar(63)) in column_name) > 0" : "column_name containing cast(" + Marker("search") + " as varchar(63))";
            // The first group is user tables only: rdb$view_blr is null for tables, and a null
            // system flag counts as 0. The second group is primary and foreign key constraints,
            // found through the columns of their indexes. The constraint type is cast to
            // varchar(20) so both branches of the union have one typ type.
            return "select distinct name, typ from (select r.rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ, r.rdb$field_name as column_name from rdb$relation_fields r" +
                   " join rdb$relations t on t.rdb$relation_name = r.rdb$relation_name where t.rdb$view_blr is null and coalesce(t.rdb$system_flag, 0) = 0" +
                   " union all select c.rdb$constraint_name, cast(c.rdb$constraint_type as varchar(20)), s.rdb$field_name from rdb$relation_constraints c join rdb$index_segments s on s.rdb$index_name = c.rdb$index_name" +
                   " where c.rdb$constraint_type in ('PRIMARY KEY', 'FOREIGN KEY')) where " + match + " order by 2, 1";
        }

        /// <summary>
        /// The keys that the filter on rdb$relation_constraints c picks, as "CONSTRAINT ..." clauses
        /// beside their table's name.
        /// </summary>
        private DataTable Keys(string filter, string name)
        {
            // This subquery template is filled with c for the constraint's own columns or p for
            // the referenced key. list() joins the trimmed column names with ", ".
            const string columns = "(select list(trim(s.rdb$field_name), ', ') from rdb$index_segments s where s.rdb$index_name = {0}.rdb$index_name)";
            // A foreign key is joined through rdb$ref_constraints to the unique or primary
            // constraint it references. That adds "REFERENCES table (columns) ON UPDATE rule ON
            // DELETE rule". Rows come as primary keys, unique keys and foreign keys, each sorted
            // by name. The first column is the trimmed table name and the second is the clause.
            // filter is placed into the SQL as given.
            return Table("select trim(c.rdb$relation_name), 'CONSTRAINT ' || trim(c.rdb$constraint_name) || ' ' || trim(c.rdb$constraint_type) || ' (' || " + string.Format(columns, "c") + " || ')'" +
                         " || case when r.rdb$constraint_name is null then '' else ' REFERENCES ' || trim(p.rdb$relation_name) || ' (' || " + string.Format(columns, "p") + " || ') ON UPDATE ' || trim(r.rdb$update_rule) || ' ON DELETE ' || trim(r.rdb$delete_rule) end" +
                         " from rdb$relation_constraints c left join rdb$ref_constraints r on r.rdb$constraint_name = c.rdb$constraint_name left join rdb$relation_constraints p on p.rdb$constraint_name = r.rdb$const_name_uq" +
                         " where c.rdb$constraint_type in ('PRIMARY KEY', 'UNIQUE', 'FOREIGN KEY') and " + filter + " = " + Marker("name") + " order by case c.rdb$constraint_type when 'PRIMARY KEY' then 0 when 'UNIQUE' then 1 else 2 end, c.rdb$constraint_name", name);
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // "precision" is quoted because PRECISION is an SQL keyword. A null flag of 1 on
            // either the column or its domain makes nullable 0. Column rows follow
            // rdb$field_position, and computed_source holds a computed column's expression.
            DataTable fields = Table("select r.rdb$field_name as column_name, " + TypeName + " as type_name, " + SubTypeName + " as sub_type_name, f.rdb$character_length as length, f.rdb$field_precision as \"precision\"," +
                                     " f.rdb$field_scale as scale, case when coalesce(r.rdb$null_flag, f.rdb$null_flag, 0) = 1 then 0 else 1 end as nullable, f.rdb$computed_source as computed_source" +
                                     " from rdb$relation_fields r join rdb$fields f on f.rdb$field_name = r.rdb$field_source where r.rdb$relation_name = " + Marker("name") + " order by r.rdb$field_position", name);
            // Each check is read from its trigger's source. Only the type-1 trigger row is taken,
            // so a check kept in several triggers appears once.
            DataTable checks = Table("select 'CONSTRAINT ' || trim(c.rdb$constraint_name) || ' ' || t.rdb$trigger_source from rdb$relation_constraints c join rdb$check_constraints k on k.rdb$constraint_name = c.rdb$constraint_name" +
                                     " join rdb$triggers t on t.rdb$trigger_name = k.rdb$trigger_name where c.rdb$constraint_type = 'CHECK' and t.rdb$trigger_type = 1 and c.rdb$relation_name = " + Marker("name"), name);
            // Keys are filtered by relation name here, while KeyDefinition filters the same query
            // by constraint name.
            return ListModule.OfArray(new[] { fields, Keys("c.rdb$relation_name", name), checks });
        }

        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // ColumnDefinitionBuilder makes the column lines from the fields rows.
            FSharpList<string> columns = new ScriptBuilders.ColumnListBuilder(fields, new ScriptBuilders.ColumnDefinitionBuilder()).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // The clause of each key is its second column, since the first is the table name.
            // Checks come after keys, and each constraint becomes one line ending in a comma.
            IEnumerable<string> constraints = keys.Rows.Cast<DataRow>().Select(k => k[1]).Concat(checks.Rows.Cast<DataRow>().Select(c => c[0])).Select(c => "\n\t" + c + ",");
            // Every line ends in a comma; the last one drops it.
            return ("CREATE TABLE " + tablename + " (" + string.Concat(columns) + string.Concat(constraints)).TrimEnd(',') + "\n);";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // The marker is built once and used as the name filter of whichever query runs.
            string marker = Marker("name");
            // ascii_char(10) puts the view source on its own line after "AS".
            if (objtype.IsView)
                return FirstColumn("select 'CREATE OR ALTER VIEW ' || trim(rdb$relation_name) || ' AS' || ascii_char(10) || rdb$view_source || ';' from rdb$relations where rdb$relation_name = " + marker, name);
            // The FOR clause appears only when the trigger has a relation, because coalesce turns
            // a null relation into ''. Types 1 to 6 get their event names, and any other type gets
            // none.
            if (objtype.IsTrigger)
                return FirstColumn("select 'CREATE OR ALTER TRIGGER ' || trim(rdb$trigger_name) || coalesce(' FOR ' || trim(rdb$relation_name), '') || case rdb$trigger_inactive when 1 then ' INACTIVE' else ' ACTIVE' end" +
                                   " || case rdb$trigger_type when 1 then ' BEFORE INSERT' when 2 then ' AFTER INSERT' when 3 then ' BEFORE UPDATE' when 4 then ' AFTER UPDATE' when 5 then ' BEFORE DELETE' when 6 then ' AFTER DELETE' else '' end" +
                                   " || ' POSITION ' || rdb$trigger_sequence || ascii_char(10) || rdb$trigger_source || ';' from rdb$triggers where rdb$trigger_name = " + marker, name);
            // A function with PSQL source gives CREATE OR ALTER FUNCTION. Otherwise it is written
            // as an external declaration; doubled quotes inside the SQL literal give single
            // quotes. For example, entry point fn in module lib gives "DECLARE EXTERNAL FUNCTION F
            // ENTRY_POINT 'fn' MODULE_NAME 'lib';".
            if (objtype.IsFunction)
                return FirstColumn("select coalesce('CREATE OR ALTER FUNCTION ' || trim(rdb$function_name) || ascii_char(10) || rdb$function_source," +
                                   " 'DECLARE EXTERNAL FUNCTION ' || trim(rdb$function_name) || ' ENTRY_POINT ''' || trim(rdb$entrypoint) || ''' MODULE_NAME ''' || trim(rdb$module_name) || '''') || ';' from rdb$functions where rdb$function_name = " + marker, name);
            // A procedure: its parameters in, then out, and the text after AS.
            ILookup<bool, string> parameters = Table("select trim(p.rdb$parameter_name) || ' ' || " + SizedTypeName + ", p.rdb$parameter_type" +
                                                     " from rdb$procedure_parameters p join rdb$fields f on f.rdb$field_name = p.rdb$field_source where p.rdb$procedure_name = " + marker + " order by p.rdb$parameter_type, p.rdb$parameter_number", name)
                .Rows.Cast<DataRow>().ToLookup(p => Convert.ToInt32(p[1]) == 1, p => p[0].ToString());
            // A lookup yields an empty sequence for a missing key, so a procedure with no inputs
            // gets no parentheses and one with no outputs gets no RETURNS. For example, input "A
            // INTEGER" and output "R VARCHAR(10)" give "CREATE OR ALTER PROCEDURE P (A
            // INTEGER)\nRETURNS (R VARCHAR(10))\nAS\n". The name is used as given.
            string header = "CREATE OR ALTER PROCEDURE " + name + (parameters[false].Any() ? " (" + string.Join(", ", parameters[false]) + ")" : "") +
                            (parameters[true].Any() ? "\nRETURNS (" + string.Join(", ", parameters[true]) + ")" : "") + "\nAS\n";
            // The header is put before each source row found. If there is no such procedure, the
            // list is empty.
            return ListModule.OfSeq(FirstColumn("select rdb$procedure_source from rdb$procedures where rdb$procedure_name = " + marker, name).Select(source => header + source + ";"));
        }

        private string KeyDefinition(string constraintName)
        {
            // Each key row becomes "ALTER TABLE table ADD CONSTRAINT ...;", and the statements are
            // joined by newlines.
            return string.Join("\n", Keys("c.rdb$constraint_name", constraintName).Rows.Cast<DataRow>().Select(k => "ALTER TABLE " + k[0] + " ADD " + k[1] + ";"));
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
            // An expression index gives "COMPUTED BY (expression)". Otherwise coalesce falls back
            // to the listed segment columns.
            DataTable indexes = Table("select i.rdb$unique_flag, i.rdb$index_type, trim(i.rdb$index_name), trim(i.rdb$relation_name), coalesce('COMPUTED BY (' || i.rdb$expression_source || ')'," +
                                      " '(' || (select list(trim(s.rdb$field_name), ', ') from rdb$index_segments s where s.rdb$index_name = i.rdb$index_name) || ')') from rdb$indices i where i.rdb$index_name = " + Marker("name"), constraintName);
            // A unique flag of 1 adds UNIQUE and an index type of 1 adds DESCENDING. For example,
            // a unique descending index IX on T(A, B) gives "CREATE UNIQUE DESCENDING INDEX IX ON
            // T (A, B);".
            return string.Join("\n", indexes.Rows.Cast<DataRow>().Select(i => "CREATE " + (i[0].ToString() == "1" ? "UNIQUE " : "") + (i[1].ToString() == "1" ? "DESCENDING " : "") + "INDEX " + i[2] + " ON " + i[3] + " " + i[4] + ";"));
        }

        /// <summary>
        /// A domain: its type, then its DEFAULT, NOT NULL and CHECK as the catalog keeps their text.
        /// </summary>
        public override string GetTypeDefinition(string typeName)
        {
            // For example, domain D over VARCHAR with character length 40, default "DEFAULT ''"
            // and the null flag set gives "CREATE DOMAIN D AS VARCHAR(40) DEFAULT '' NOT NULL;".
            return string.Join("\n", FirstColumn("select 'CREATE DOMAIN ' || trim(f.rdb$field_name) || ' AS ' || " + SizedTypeName + " || coalesce(' ' || f.rdb$default_source, '')" +
                                                 " || case when f.rdb$null_flag = 1 then ' NOT NULL' else '' end || coalesce(' ' || f.rdb$validation_source, '') || ';' from rdb$fields f where f.rdb$field_name = " + Marker("name"), typeName));
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // A null initial value is written as 0, and a null increment as 1.
            return string.Join("\n", FirstColumn("select 'CREATE SEQUENCE ' || trim(rdb$generator_name) || ' START WITH ' || coalesce(rdb$initial_value, 0) || ' INCREMENT BY ' || coalesce(rdb$generator_increment, 1) || ';' from rdb$generators where rdb$generator_name = " + Marker("name"), sequenceName));
        }
    }
}
