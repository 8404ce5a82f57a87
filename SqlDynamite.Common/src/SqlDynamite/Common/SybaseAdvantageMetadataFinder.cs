/*
 * Supplies Advantage data dictionary support to the MetadataFinder base: it builds connection
 * strings and opens connections, then produces SQL that finds objects by name, by text in their
 * definitions, or by column name, all read from the SYSTEM.* catalog tables. Name and column
 * searches carry a single ? placeholder, matching the one parameter SearchParameters builds. The
 * definition-text search inlines the escaped text instead. Script builders turn catalog rows back
 * into CREATE TABLE, CREATE INDEX, package and referential-integrity statements, using the
 * QueryHelpers closures and typeMappings for column types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.Linq;
using Advantage.Data.Provider;
using App.DataAccess;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the objects of an Advantage data dictionary in its SYSTEM tables through the
    /// QueryHelpers closures.
    /// </summary>
    [Serializable]
    public class SybaseAdvantageMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The names of SYSTEM.COLUMNS' Field_Type numbers.
        /// </summary>
        internal FSharpList<Tuple<int, string>> typeMappings = ListModule.OfArray(new[]
        {
            Tuple.Create(1, "logical"), Tuple.Create(2, "numeric"), Tuple.Create(3, "date"), Tuple.Create(4, "char"), Tuple.Create(5, "memo"), Tuple.Create(6, "blob"),
            Tuple.Create(7, "image"), Tuple.Create(8, "varchar"), Tuple.Create(9, "date"), Tuple.Create(10, "double"), Tuple.Create(11, "integer"), Tuple.Create(12, "short"),
            Tuple.Create(13, "time"), Tuple.Create(14, "timestamp"), Tuple.Create(15, "autoinc"), Tuple.Create(16, "raw"), Tuple.Create(17, "curdouble"), Tuple.Create(18, "money"),
            Tuple.Create(19, "long"), Tuple.Create(20, "cichar"), Tuple.Create(21, "rowversion"), Tuple.Create(22, "modtime"), Tuple.Create(23, "varchar"), Tuple.Create(24, "varbinary"),
            Tuple.Create(26, "nchar"), Tuple.Create(27, "nvarchar"), Tuple.Create(28, "nmemo")
        });

        /// <summary>
        /// The data dictionary chosen with Select DB, opened in place or, when a server is given,
        /// by the Advantage server there.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            if (connectionType.IsODBC)
            {
                // The ODBC path takes the driver, DataDirectory set to the dictionary, and
                // credentials; server and sspi are not used here.
                var odbc = new OdbcConnectionStringBuilder { Driver = driver };
                odbc["DataDirectory"] = database;
                odbc["Uid"] = user;
                odbc["Pwd"] = password;
                return odbc.ConnectionString;
            }
            // Null database, user or password become empty strings. ServerType is local when
            // server is null or empty and remote otherwise; the server name itself is not written
            // into the string.
            return new DbConnectionStringBuilder { { "Data Source", database ?? "" }, { "ServerType", string.IsNullOrEmpty(server) ? "local" : "remote" }, { "User ID", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // For .NET connections the Advantage provider connection is opened here. Other types
            // go to the base class.
            if (connectionType.IsNET)
            {
                _connection = new AdsConnection(connectionString);
                _connection.Open();
            }
            else
                base.EstablishConnection(connectionString, connectionType, database);
        }

        private FSharpList<string> FirstColumn(string query, string name)
        {
            DataTable table = CreateDataSet(query, Parameter(name)).Tables[0];
            // Returns the first column of every result row in row order; no rows gives an empty
            // list.
            return new QueryHelpers.NameListBuilder(table).Invoke(table.Rows.Count, FSharpList<string>.Empty);
        }

        protected override DbParameter[] SearchParameters(string search, bool caseSensitive)
        {
            // The value is wrapped in % for a substring LIKE and lowered when case-insensitive, to
            // match lower(Name) in the scripts, e.g. Cust becomes %cust%.
            return new[] { Parameter("%" + (caseSensitive ? search : search.ToLower()) + "%") };
        }

        protected override DbParameter[] BodyParameters(string search, bool caseSensitive)
        {
            // Returns an empty array; the SQL from GetNameByTextColumns has no ? placeholders to
            // bind.
            return new DbParameter[0];
        }

        /// <summary>
        /// A query with the same two columns that returns no rows, used when no requested type has
        /// a query.
        /// </summary>
        private const string Nothing = "select Name, 'TABLE' as type from SYSTEM.TABLES where 1 = 0";

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The filter closes the derived table opened in the returned script and sorts by type,
            // then name.
            string filter = ") as objects where " + (caseSensitive ? "Name" : "lower(Name)") + " like ? order by 2, 1";
            FSharpList<string> parts = new QueryHelpers.ObjectListQueryBuilder(types, filter).Invoke(types.Length, FSharpList<string>.Cons(filter, FSharpList<string>.Empty));
            // Example for [VIEW; PROCEDURE]: select Name, type from (views select union all
            // procedures select) as objects where lower(Name) like ? order by 2, 1. A length of 1
            // means only the filter is present, so Nothing keeps the SQL valid.
            return "select Name, type from (" + (parts.Length == 1 ? Nothing + filter : string.Concat(parts));
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // The search text is inlined as an escaped literal, not passed as a parameter.
            FSharpList<string> parts = new QueryHelpers.SearchQueryBuilder(types, searchStr, caseSensitive).Invoke(types.Length, FSharpList<string>.Empty);
            // The list is empty when no type is PROCEDURE, TRIGGER, VIEW or FUNCTION.
            return parts.IsEmpty ? Nothing : string.Concat(parts) + " order by 2, 1";
        }

        public override string GenerateSearchScript(string search, bool caseSensitive)
        {
            // Finds columns by name and returns each owning table (Parent) once.
            return "select distinct Parent as name, 'TABLE' as type from SYSTEM.COLUMNS where " + (caseSensitive ? "Name" : "lower(Name)") + " like ? order by 2, 1";
        }

        public override FSharpList<DataTable> GetDefColumns(string name, ObjectType objtype)
        {
            // One table of column rows in Field_Num order, holding the columns Compose's builders
            // read.
            return FSharpList<DataTable>.Cons(CreateDataSet("select Name, Field_Type, Field_Length, Field_Decimal from SYSTEM.COLUMNS where Parent = ? order by Field_Num", Parameter(name)).Tables[0], FSharpList<DataTable>.Empty);
        }

        /// <summary>
        /// CREATE TABLE from the closure's column lines.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // keys and checks are not used. @this lets the column builder reach typeMappings.
            FSharpList<string> columns = new QueryHelpers.FieldListBuilder(fields, new QueryHelpers.ColumnDefinitionBuilder { @this = this }).Invoke(fields.Rows.Count, FSharpList<string>.Empty);
            // With no columns this yields CREATE TABLE name ( followed by a newline and ).
            return "CREATE TABLE " + tablename + " (" + string.Concat(columns) + "\n)";
        }

        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            if (objtype.IsView)
                return FirstColumn("select View_Stmt from SYSTEM.VIEWS where Name = ?", name);
            if (objtype.IsTrigger)
                return FirstColumn("select Trig_Container from SYSTEM.TRIGGERS where Name = ?", name);
            if (objtype.IsFunction)
                return FirstColumn("select Implementation from SYSTEM.FUNCTIONS where Name = ?", name);
            // A single string: CREATE PACKAGE name; if the package exists, followed by the
            // Implementation of each function whose Package matches, joined by newlines.
            if (objtype.IsPackage)
                return ListModule.OfSeq(new[] { string.Join("\n", FirstColumn("select Name from SYSTEM.PACKAGES where Name = ?", name).Select(p => "CREATE PACKAGE " + p + ";")
                                                                      .Concat(FirstColumn("select Implementation from SYSTEM.FUNCTIONS where Package = ?", name))) });
            // Any other type, including procedures, is read from SQL_Script.
            return FirstColumn("select SQL_Script from SYSTEM.STOREDPROCEDURES where Name = ?", name);
        }

        private IEnumerable<DataRow> Rows(string query, string name)
        {
            return CreateDataSet(query, Parameter(name)).Tables[0].Rows.Cast<DataRow>();
        }

        /// <summary>
        /// A referential integrity rule, made by the procedure that Advantage keeps for it: its
        /// parent and child tables, the child's index and the update and delete rules.
        /// </summary>
        public override string GetForeignKeyDefinition(string constraintName)
        {
            // Produces one statement per matching row. Names are quoted and spliced in as they
            // are; the two rules go in as bare numbers, followed by three NULL arguments.
            return string.Join("\n", Rows("select Name, RI_Primary_Table, RI_Foreign_Table, RI_Foreign_Index, RI_UpdateRule, RI_DeleteRule from SYSTEM.RELATIONS where Name = ?", constraintName)
                .Select(r => "EXECUTE PROCEDURE sp_CreateReferentialIntegrity('" + r["Name"] + "', '" + r["RI_Primary_Table"] + "', '" + r["RI_Foreign_Table"] + "', '" + r["RI_Foreign_Index"] + "', " +
                             r["RI_UpdateRule"] + ", " + r["RI_DeleteRule"] + ", NULL, NULL, NULL);"));
        }

        /// <summary>
        /// An index from its expression, whose columns are separated by semicolons; option 1 is
        /// unique and 8 descending.
        /// </summary>
        public override string GetIndexDefinition(string constraintName)
        {
            return string.Join("\n", Rows("select Name, Parent, Index_Options, Index_Expression from SYSTEM.INDEXES where Name = ?", constraintName).Select(i =>
            {
                int options = Convert.ToInt32(i["Index_Options"]);
                // DESC applies to every column when bit 8 is set.
                IEnumerable<string> columns = i["Index_Expression"].ToString().Split(';').Select(c => c.Trim() + ((options & 8) != 0 ? " DESC" : ""));
                // E.g. Index_Options 9 (bits 1 and 8), expression A;B, table T gives CREATE UNIQUE
                // INDEX name ON T (A DESC, B DESC);
                return "CREATE " + ((options & 1) != 0 ? "UNIQUE " : "") + "INDEX " + i["Name"] + " ON " + i["Parent"] + " (" + string.Join(", ", columns) + ");";
            }));
        }
    }
}
