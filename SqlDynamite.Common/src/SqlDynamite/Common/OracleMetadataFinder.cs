/*
 * Searches and scripts the objects owned by the connected user in an Oracle database, reading only
 * ALL_ catalog views limited to owner = user. After EstablishConnection opens an OracleConnection
 * for .NET connections or hands others to the base class, the name, text and column search methods
 * return SQL whose search marker SearchParameters binds, with Like and SearchParameters applying
 * the same upper-casing when a search ignores case. GetDefColumns fetches the column, key and
 * check tables that Compose turns into CREATE TABLE, while each other definition method runs one
 * parameterized catalog query through Table and joins the rows into a script. Keys and KeyClause
 * serve both the table script and the key definitions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using App.Scripting;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the objects of the connected user's schema through the ALL_ catalog views, with the
    /// ObjectTypeHelpers filters, and writes their scripts from the catalog. Names are the
    /// catalog's, in upper case unless quoted.
    /// </summary>
    [Serializable]
    public class OracleMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The net service names that a tnsnames.ora file defines, in file order: each entry
        /// starts a line with its name and an equals sign.
        /// </summary>
        public static FSharpList<string> GetDatabases(string tnsnamesPath)
        {
            // A line such as ORCL = (DESCRIPTION = ...) yields ORCL, and ORCL.world = yields
            // ORCL.world; indented lines, comments and lines starting with a bracket fail the
            // match, since the name must start the line with a letter. The file is read whole, so
            // a missing path throws.
            return ListModule.OfSeq(File.ReadAllLines(tnsnamesPath.Trim())
                .Select(line => Regex.Match(line, @"^([A-Za-z][\w.\-]*)\s*="))
                .Where(match => match.Success)
                .Select(match => match.Groups[1].Value));
        }

        /// <summary>
        /// The data source is the server with the service name after a slash, or a net service
        /// name alone; SSPI signs on as the operating system's user.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // Server dbhost and database XE give dbhost/XE; an empty server gives the database
            // alone, an empty database gives the server alone, and both empty give an empty
            // source.
            string source = string.IsNullOrEmpty(server) ? database ?? "" : string.IsNullOrEmpty(database) ? server : server + "/" + database;
            if (connectionType.IsODBC)
            {
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["Dbq"] = source;
                // Under SSPI the user is a lone slash and no password is written.
                odbc["Uid"] = sspi ? "/" : user;
                if (!sspi)
                    odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // Mono's OracleConnectionStringBuilder leaves the password out; the keywords are the same.
            var builder = new DbConnectionStringBuilder { { "Data Source", source }, { "Integrated Security", sspi } };
            // With integrated security no user or password is written; otherwise a null user or
            // password becomes an empty value.
            if (!sspi)
            {
                builder["User ID"] = user ?? "";
                builder["Password"] = password ?? "";
            }
            return builder.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            if (connectionType.IsNET)
            {
                // Stored in the inherited _connection field and opened at once, so a bad
                // connection string or an unreachable server fails here.
                _connection = new OracleConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        /// <summary>
        /// Oracle writes bind parameters with a leading colon, as in :name.
        /// </summary>
        protected override string MarkerPrefix => ":";

        private DataTable Table(string query, string name)
        {
            // Binds the single name parameter that each calling query refers to and returns the
            // first result table.
            return CreateDataSet(query, Parameter("name", name)).Tables[0];
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // Wraps the search in % for a substring LIKE; ignoring case it is upper-cased to match
            // Like's upper(column), so emp becomes %EMP% tested against upper(object_name). Both
            // must be given the same caseSensitive flag.
            return new[] { Parameter("search", "%" + (caseSensitive ? search : search.ToUpper()) + "%") };
        }

        private string Like(string column, bool caseSensitive)
        {
            return (caseSensitive ? column : "upper(" + column + ")") + " like " + Marker("search");
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // 1 = 0 opens the parenthesis and is false on its own, and the type clauses the
            // builder makes follow it; order by 2, 1 sorts by type, then name.
            return "select object_name as name, object_type as type from all_objects where owner = user and (1 = 0" +
                   string.Concat(new ObjectTypeHelpers.ObjectTypeClauseBuilder(types).Invoke(types.Length, FSharpList<string>.Empty)) + ") and " + Like("object_name", caseSensitive) + " order by 2, 1";
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The IN list starts with null, which matches no row, so it is well-formed before any
            // type the builder adds; distinct leaves one row per unit however many of its source
            // lines match.
            return "select distinct name, type from all_source where owner = user and type in (null" +
                   string.Concat(new ObjectTypeHelpers.TypeFilterClauseBuilder(types).Invoke(types.Length, FSharpList<string>.Empty)) + ") and " + Like("text", caseSensitive) + " order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Matches by column name: tables with such a column, and primary or foreign keys over
            // one. Joining all_tables drops view columns, which all_tab_columns also lists; decode
            // calls every key that isn't P FOREIGN KEY, since only R passes the filter otherwise,
            // and distinct folds several matching columns of one object into one row.
            return "select distinct name, type from (select c.table_name as name, 'TABLE' as type, c.column_name from all_tab_columns c join all_tables t on t.owner = c.owner and t.table_name = c.table_name where c.owner = user" +
                   " union all select k.constraint_name, decode(k.constraint_type, 'P', 'PRIMARY KEY', 'FOREIGN KEY'), kc.column_name from all_constraints k join all_cons_columns kc on kc.owner = k.owner and kc.constraint_name = k.constraint_name" +
                   " where k.owner = user and k.constraint_type in ('P', 'R')) where " + Like("column_name", caseSensitive) + " order by 2, 1";
        }

        /// <summary>
        /// One row for each key that the filter on all_constraints k picks: its type, name, table,
        /// columns and, for a foreign key, the table and columns it refers to.
        /// </summary>
        private DataTable Keys(string filter, string name)
        {
            // {0} is filled with k for the key's own columns and with r for the referenced key's,
            // each listed in position order, such as ID, NAME.
            const string columns = "(select listagg(column_name, ', ') within group (order by position) from all_cons_columns where owner = {0}.owner and constraint_name = {0}.constraint_name)";
            // The left join keeps primary and unique keys, which refer to nothing, with null
            // referenced fields; rows sort primary first, then unique, then foreign, by name
            // within each. filter names the column compared with the name parameter: k.table_name
            // or k.constraint_name.
            return Table("select k.constraint_type, k.constraint_name, k.table_name, " + string.Format(columns, "k") + " as columns, r.table_name as referenced_table_name, " + string.Format(columns, "r") + " as referenced_columns, k.delete_rule" +
                         " from all_constraints k left join all_constraints r on r.owner = k.r_owner and r.constraint_name = k.r_constraint_name" +
                         " where k.owner = user and k.constraint_type in ('P', 'U', 'R') and " + filter + " = " + Marker("name") + " order by decode(k.constraint_type, 'P', 0, 'U', 1, 2), k.constraint_name", name);
        }

        private static string KeyClause(DataRow key)
        {
            string head = "CONSTRAINT " + key["constraint_name"] + " ";
            // Keys picks only P, U and R, so the default branch is the foreign key; for example a
            // P row PK_EMP on ID gives CONSTRAINT PK_EMP PRIMARY KEY (ID).
            switch (key["constraint_type"].ToString())
            {
                case "P":
                    return head + "PRIMARY KEY (" + key["columns"] + ")";
                case "U":
                    return head + "UNIQUE (" + key["columns"] + ")";
                default:
                    return head + "FOREIGN KEY (" + key["columns"] + ") REFERENCES " + key["referenced_table_name"] + " (" + key["referenced_columns"] + ")" +
                           (key["delete_rule"].ToString() == "NO ACTION" ? "" : " ON DELETE " + key["delete_rule"]);
            }
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            DataTable fields = Table("select column_name, data_type, data_length, char_length, data_precision, data_scale, nullable from all_tab_columns where owner = user and table_name = " + Marker("name") + " order by column_id", name);
            // generated = 'USER NAME' keeps only checks whose names a user gave, leaving out
            // system-named ones such as those Oracle makes for NOT NULL columns.
            DataTable checks = Table("select constraint_name, search_condition from all_constraints where owner = user and constraint_type = 'C' and generated = 'USER NAME' and table_name = " + Marker("name") + " order by constraint_name", name);
            // The three tables come in the order of Compose's fields, keys and checks parameters.
            return ListModule.OfArray(new[] { fields, Keys("k.table_name", name), checks });
        }

        /// <summary>
        /// CREATE TABLE from all_tab_columns rows, the keys and the named checks.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            Func<DataRow, string> size = f =>
            {
                string type = f["data_type"].ToString();
                // Character and raw types take their length in bytes from data_length, the
                // national ones their length in characters from char_length; a NUMBER with
                // precision 10 and scale 2 gives (10, 2), and a NUMBER without precision gets no
                // size.
                if (type == "VARCHAR2" || type == "CHAR" || type == "RAW")
                    return "(" + f["data_length"] + ")";
                if (type == "NVARCHAR2" || type == "NCHAR")
                    return "(" + f["char_length"] + ")";
                if (type == "NUMBER" && !(f["data_precision"] is DBNull))
                    return "(" + f["data_precision"] + ", " + f["data_scale"] + ")";
                return "";
            };
            // Each column becomes, for example, ID NUMBER(10, 0) NOT NULL; columns, then keys,
            // then checks form the lines, joined by a comma, newline and tab.
            IEnumerable<string> lines = fields.Rows.Cast<DataRow>().Select(f => f["column_name"] + " " + f["data_type"] + size(f) + (f["nullable"].ToString() == "N" ? " NOT NULL" : ""))
                .Concat(keys.Rows.Cast<DataRow>().Select(KeyClause))
                .Concat(checks.Rows.Cast<DataRow>().Select(c => "CONSTRAINT " + c["constraint_name"] + " CHECK (" + c["search_condition"] + ")"));
            return "CREATE TABLE " + tablename + " (\n\t" + string.Join(",\n\t", lines) + "\n);";
        }

        /// <summary>
        /// Procedures, functions, packages with their bodies, types and triggers from all_source,
        /// each unit starting CREATE OR REPLACE; views from all_views.
        /// </summary>
        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // One CREATE OR REPLACE VIEW statement for each all_views row, using the name as
            // passed.
            if (objtype.IsView)
                return ListModule.OfSeq(Table("select text from all_views where owner = user and view_name = " + Marker("name"), name).Rows.Cast<DataRow>().Select(r => "CREATE OR REPLACE VIEW " + name + " AS\n" + r[0] + ";"));
            // A package or type also brings its body; any other kind's case name, such as
            // PROCEDURE or TRIGGER, is used as the all_source type.
            string kinds = objtype.IsPackage ? "'PACKAGE', 'PACKAGE BODY'" : objtype.IsType ? "'TYPE', 'TYPE BODY'" : "'" + objtype.ToString() + "'";
            return ListModule.OfSeq(Table("select line, text from all_source where owner = user and type in (" + kinds + ") and name = " + Marker("name") + " order by type, line", name)
                .Rows.Cast<DataRow>().Select(r => (Convert.ToInt32(r["line"]) == 1 ? "CREATE OR REPLACE " : "") + r["text"]));
        }

        private string KeyDefinition(string constraintName)
        {
            // Each matching key becomes one ALTER TABLE ... ADD statement, joined by newlines; a
            // name with no P, U or R key gives an empty string.
            return string.Join("\n", Keys("k.constraint_name", constraintName).Rows.Cast<DataRow>().Select(k => "ALTER TABLE " + k["table_name"] + " ADD " + KeyClause(k) + ";"));
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            // Primary and foreign key definitions share KeyDefinition, so the clause follows the
            // constraint's own type whichever method is called.
            return KeyDefinition(constraintName);
        }

        public override string GetForeignKeyDefinition(string constraintName)
        {
            return KeyDefinition(constraintName);
        }

        public override string GetIndexDefinition(string constraintName)
        {
            // Built in SQL: decode adds UNIQUE only for unique indexes and the columns follow
            // column_position, as in CREATE UNIQUE INDEX EMP_IX ON EMP (ID, NAME); with no match
            // giving an empty string.
            return string.Join("\n", Table("select 'CREATE ' || decode(i.uniqueness, 'UNIQUE', 'UNIQUE ', '') || 'INDEX ' || i.index_name || ' ON ' || i.table_name || ' (' ||" +
                " (select listagg(column_name, ', ') within group (order by column_position) from all_ind_columns where index_owner = i.owner and index_name = i.index_name) || ');'" +
                " from all_indexes i where i.owner = user and i.index_name = " + Marker("name"), constraintName).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        public override string GetSequenceDefinition(string sequenceName)
        {
            // START WITH takes last_number from the catalog, not the sequence's first value;
            // cycle_flag Y gives CYCLE and any other value NOCYCLE.
            return string.Join("\n", Table("select 'CREATE SEQUENCE ' || sequence_name || ' MINVALUE ' || min_value || ' MAXVALUE ' || max_value || ' INCREMENT BY ' || increment_by || ' START WITH ' || last_number ||" +
                " decode(cycle_flag, 'Y', ' CYCLE', ' NOCYCLE') || ';' from all_sequences where sequence_owner = user and sequence_name = " + Marker("name"), sequenceName).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        public override string GetSynonymDefinition(string synonymName)
        {
            // nvl2 adds @ and the link only when db_link is set, as in CREATE SYNONYM E FOR
            // HR.EMP@REMOTE;.
            return string.Join("\n", Table("select 'CREATE SYNONYM ' || synonym_name || ' FOR ' || table_owner || '.' || table_name || nvl2(db_link, '@' || db_link, '') || ';' from all_synonyms where owner = user and synonym_name = " + Marker("name"), synonymName)
                .Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        /// <summary>
        /// A scheduler job as the DBMS_SCHEDULER.CREATE_JOB call that makes it: its program, or its
        /// type and action, its schedule and whether it is enabled.
        /// </summary>
        public override string GetJobDefinition(string jobName)
        {
            // A job with a program names it; otherwise its type and action follow, with every
            // quote in the action doubled so it stays one literal. A named schedule comes next,
            // else a repeat_interval if there is one, else nothing. chr(10) splits the block into
            // lines, ending with a line holding a slash.
            return string.Join("\n", Table("select 'BEGIN' || chr(10) || '  DBMS_SCHEDULER.CREATE_JOB(job_name => ''' || job_name || '''' ||" +
                " nvl2(program_name, ', program_name => ''' || program_owner || '.' || program_name || '''', ', job_type => ''' || job_type || ''', job_action => ''' || replace(job_action, '''', '''''') || '''') ||" +
                " nvl2(schedule_name, ', schedule_name => ''' || schedule_owner || '.' || schedule_name || '''', nvl2(repeat_interval, ', repeat_interval => ''' || repeat_interval || '''', '')) ||" +
                " ', enabled => ' || enabled || ');' || chr(10) || 'END;' || chr(10) || '/' from all_scheduler_jobs where owner = user and job_name = " + Marker("name"), jobName).Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        public override string GetTypeDefinition(string typeName)
        {
            // Specification and body lines from GetTextColumns are joined with nothing between
            // them, so line breaks come only from the source text.
            return string.Concat(GetTextColumns(typeName, ObjectType.TYPE));
        }
    }
}
