/*
 * Turns DB2 catalog rows into column-definition lines, and builds union-all queries over the
 * SYSCAT views, each as an F# function object that grows an F# list. Every builder takes an index
 * n and an accumulator and counts n down to 1. It conses one item per step, so items come out in
 * row or type order ahead of whatever accumulator the caller passed in. The two query builders
 * read the excluded-schema list from Db2MetadataFinder.system_schemas on every call, and the
 * static constructor here sets that list. The query parts carry their own ' union all '
 * separators, so joining the returned list with no separator yields one statement.
 */
namespace App.DataAccess
{
    using Microsoft.FSharp.Core;
    using Microsoft.FSharp.Collections;
    using System.Data;
    using System;

    internal static class Db2QueryBuilder
    {
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        internal static int StateVersion;

        /// <summary>
        /// Runs once, before the first access to StateVersion, the only static member here; each
        /// nested builder is a separate type, so constructing one does not by itself run this.
        /// </summary>
        static Db2QueryBuilder()
        {
            // This text is spliced as-is between the parentheses of every 'not in (...)' clause
            // the query builders emit, so it must stay a valid SQL list there.
            SqlDynamite.Common.Db2MetadataFinder.system_schemas = "' '";
            // The flag is set with a volatile release write after the string is stored, so a
            // thread that reads the flag as 1 with a volatile read also sees the schema text.
            global::System.Threading.Volatile.Write(ref SqlDynamite.Common.Db2MetadataFinder.system_schemas_set, 1);
        }

        /// <summary>
        /// An F# function value mapping one catalog column row to one column-definition line; its
        /// type matches the definition field of ColumnDefinitionList.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ColumnDefinition : FSharpFunc<DataRow, string>
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ColumnDefinition()
            {
            }

            /// <summary>
            /// Always reads column_name, type_name and nullable, and also length and scale for
            /// sized types; a row lacking a needed column makes the DataRow indexer throw.
            /// </summary>
            public override string Invoke(DataRow @record)
            {
                // Each definition starts on a new tab-indented line, and type_name keeps its
                // original case.
                string header = string.Concat(string.Concat(string.Concat("\n\t" + @record["column_name"].ToString(), " "), @record["type_name"].ToString()), " ");
                string size;
                string typeName = @record["type_name"].ToString();

                // The type name is upper-cased only for matching, so 'varchar' still gets a size
                // while the header shows 'varchar'; other types, such as INTEGER, get no size
                // part.
                switch (typeName.ToUpper())
                {
                    case "CHARACTER":
                    case "VARCHAR":
                        size = string.Concat("(" + @record["length"].ToString().Trim(), ")");
                        break;
                    case "DECIMAL":
                    case "NUMERIC":
                        // Length and scale are trimmed and joined with a comma and a space, so
                        // length 10 and scale 2 give '(10, 2)'.
                        size = string.Concat(string.Concat(string.Concat("(" + @record["length"].ToString().Trim(), ", "), @record["scale"].ToString().Trim()), ")");
                        break;
                    default:
                        size = "";
                        break;
                }

                // Only a trimmed 'Y' means nullable; 'N', an empty value or DBNull (whose ToString
                // is empty) all give NOT NULL.
                string nullable = @record["nullable"].ToString().Trim() == "Y" ? "NULL" : "NOT NULL";

                // For example, an INTEGER column X with nullable 'Y' yields a newline, a tab, then
                // 'X INTEGER NULL,'.
                return string.Join("", FSharpList<string>.Cons(header, FSharpList<string>.Cons(size, FSharpList<string>.Cons(nullable, FSharpList<string>.Cons(",", FSharpList<string>.Empty)))));
            }
        }

        /// <summary>
        /// Maps the first n rows of fields through definition and prepends the results to acc,
        /// keeping row order.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ColumnDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable fields;

            public FSharpFunc<DataRow, string> definition;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ColumnDefinitionList(DataTable fields, FSharpFunc<DataRow, string> definition)
            {
                this.fields = fields;
                this.definition = definition;
            }

            /// <summary>
            /// Walks from row n-1 down to row 0, consing each result, so n = 3 gives [def(row0),
            /// def(row1), def(row2)] followed by acc. n must not exceed fields.Rows.Count, and n
            /// &lt;= 0 returns acc unchanged.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                FSharpList<string> result = acc;
                while (true)
                {
                    if (n <= 0)
                        return result;
                    result = FSharpList<string>.Cons(definition.Invoke(fields.Rows[n - 1]), result);
                    n--;
                }
            }
        }

        [global::System.Serializable]
        internal sealed class NameCollector : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable Table;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal NameCollector(DataTable table)
            {
                this.Table = table;
            }

            /// <summary>
            /// Uses the same countdown as ColumnDefinitionList: the first n rows of Table end up in
            /// row order ahead of acc, and n above the row count makes the row lookup throw.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                FSharpList<string> result = acc;
                while (true)
                {
                    if (n <= 0)
                        return result;
                    // Only the first column is taken; a DBNull cell becomes an empty string.
                    result = FSharpList<string>.Cons(Table.Rows[n - 1][0].ToString(), result);
                    n--;
                }
            }
        }

        /// <summary>
        /// Produces one catalog query per searchable object type outside the system schemas. Body
        /// types match their text column; computed columns match either their generation text or
        /// their column name.
        /// </summary>
        [global::System.Serializable]
        internal sealed class SearchQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<SqlDynamite.Common.ObjectType> types;

            public string searchStr;

            public bool caseSensitive;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal SearchQueryBuilder(FSharpList<SqlDynamite.Common.ObjectType> types,
                      string searchStr,
                      bool caseSensitive)
            {
                this.types = types;
                this.searchStr = searchStr;
                this.caseSensitive = caseSensitive;
            }

            /// <summary>
            /// Doubles single quotes so that a quote in the search text stays inside the '%...%'
            /// literal; null passes through and formats as empty, giving '%%'.
            /// </summary>
            private static string Quote(string value)
            {
                return value == null ? null : value.Replace("'", "''");
            }

            /// <summary>
            /// With n equal to types.Length and an empty acc, types are visited from last to first
            /// and each query is consed on, so the list ends up in types order.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                FSharpList<string> link = acc;
                while (true)
                {
                    if (n <= 0)
                        return link;
                    // A query gets a trailing ' union all ' only when a later type already
                    // produced one. For [PROCEDURE, VIEW], n = 2 adds the VIEW query bare; at n =
                    // 1 the list is non-empty and 1 < 2, so PROCEDURE's query ends in ' union all
                    // '.
                    bool more = string.Join("", link).Length > 0 && n < types.Length;
                    string separator = more ? " union all " : "";
                    SqlDynamite.Common.ObjectType type = types[n - 1];
                    // Read on each step rather than at construction, so the current shared value
                    // is used.
                    string schemas = SqlDynamite.Common.Db2MetadataFinder.system_schemas;
                    string query = null;
                    // The case-sensitive branch compares the raw columns with LIKE; the other
                    // branch lowers both sides.
                    if (caseSensitive)
                    {
                        string text = Quote(searchStr);
                        // Each row pairs a schema-qualified name with a type word; computed
                        // columns report their table as 'TABLE' and also require GENERATED = 'A'.
                        if (type.Equals(SqlDynamite.Common.ObjectType.PROCEDURE))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(PROCSCHEMA) || '.' || PROCNAME as name, 'PROCEDURE' as type from SYSCAT.PROCEDURES where PROCSCHEMA not in (", schemas), ") and IMPLEMENTATION like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.TRIGGER))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(OWNER) || '.' || TRIGNAME as name, 'TRIGGER' as type from SYSCAT.TRIGGERS where OWNER not in (", schemas), ") and TEXT like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.VIEW))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(OWNER) || '.' || VIEWNAME, 'VIEW' as type from SYSCAT.VIEWS where OWNER not in (", schemas), ") and TEXT like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.FUNCTION))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(FUNCSCHEMA) || '.' || FUNCNAME as name, 'FUNCTION' as type from SYSCAT.FUNCTIONS where FUNCSCHEMA not in (", schemas), ") and IMPLEMENTATION like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.COMPUTED_COLUMN))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(TABSCHEMA) || '.' || TABNAME as name, 'TABLE' as type from SYSCAT.COLUMNS where TABSCHEMA not in (", schemas), ") and GENERATED = 'A' and (TEXT like '%{0}%' or COLNAME like '%{0}%')"), separator), text);
                    }
                    else
                    {
                        // Lowers the search text here and each compared column with lower() in
                        // SQL; a null searchStr throws NullReferenceException here, while the
                        // case-sensitive branch accepts it.
                        string text = Quote(searchStr.ToLower());
                        if (type.Equals(SqlDynamite.Common.ObjectType.PROCEDURE))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(PROCSCHEMA) || '.' || PROCNAME as name, 'PROCEDURE' as type from SYSCAT.PROCEDURES where PROCSCHEMA not in (", schemas), ") and lower(IMPLEMENTATION) like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.TRIGGER))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(OWNER) || '.' || TRIGNAME as name, 'TRIGGER' as type from SYSCAT.TRIGGERS where OWNER not in (", schemas), ") and lower(TEXT) like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.VIEW))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(OWNER) || '.' || VIEWNAME, 'VIEW' as type from SYSCAT.VIEWS where OWNER not in (", schemas), ") and lower(TEXT) like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.FUNCTION))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(FUNCSCHEMA) || '.' || FUNCNAME as name, 'FUNCTION' as type from SYSCAT.FUNCTIONS where FUNCSCHEMA not in (", schemas), ") and lower(IMPLEMENTATION) like '%{0}%'"), separator), text);
                        else if (type.Equals(SqlDynamite.Common.ObjectType.COMPUTED_COLUMN))
                            query = string.Format(string.Concat(string.Concat(string.Concat("select TRIM(TABSCHEMA) || '.' || TABNAME as name, 'TABLE' as type from SYSCAT.COLUMNS where TABSCHEMA not in (", schemas), ") and GENERATED = 'A' and (lower(TEXT) like '%{0}%' or lower(COLNAME) like '%{0}%')"), separator), text);
                    }
                    // Types with no case above, such as TABLE or INDEX, leave query null and add
                    // nothing, so they never cause a separator either.
                    if (query != null)
                        link = FSharpList<string>.Cons(query, link);
                    n = n - 1;
                }
            }
        }

        /// <summary>
        /// Lists every object of the requested types outside the system schemas, with no text
        /// filter, as union-all parts placed ahead of acc.
        /// </summary>
        [global::System.Serializable]
        internal sealed class ObjectQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<SqlDynamite.Common.ObjectType> types;

            /// <summary>
            /// Used only through its length, to tell whether anything beyond acc's text has been
            /// added.
            /// </summary>
            public string startQuery;

            [global::System.Diagnostics.DebuggerNonUserCode]
            internal ObjectQueryBuilder(FSharpList<SqlDynamite.Common.ObjectType> types,
                      string startQuery)
            {
                this.types = types;
                this.startQuery = startQuery;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                FSharpList<string> link = acc;

                while (true)
                {
                    if (n <= 0)
                        return link;
                    // The separator test compares the joined length with startQuery.Length, so acc
                    // should join to exactly startQuery. For acc = [S] and types [TABLE, VIEW], n
                    // = 2 adds VIEW bare, then n = 1 adds TABLE with ' union all ', giving [TABLE
                    // union all, VIEW, S].
                    bool more = string.Join("", link).Length != startQuery.Length && n < types.Length;
                    string separator = more ? " union all " : "";
                    SqlDynamite.Common.ObjectType type = types[n - 1];
                    string schemas = SqlDynamite.Common.Db2MetadataFinder.system_schemas;
                    string query = null;
                    // Keys and indexes come from SYSCAT.TABCONST by constraint type F, P or U, and
                    // tables come from SYSCAT.TABLES excluding TYPE 'V'.
                    if (type.Equals(SqlDynamite.Common.ObjectType.PROCEDURE))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(PROCSCHEMA) || '.' || PROCNAME as name, 'PROCEDURE' as type from SYSCAT.PROCEDURES where PROCSCHEMA not in (", schemas), ")"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.TRIGGER))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(OWNER) || '.' || TRIGNAME as name, 'TRIGGER' as type from SYSCAT.TRIGGERS where OWNER not in (", schemas), ")"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.VIEW))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(OWNER) || '.' || VIEWNAME as name, 'VIEW' as type from SYSCAT.VIEWS where OWNER not in (", schemas), ")"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.FUNCTION))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(FUNCSCHEMA) || '.' || FUNCNAME as name, 'FUNCTION' as type from SYSCAT.FUNCTIONS where FUNCSCHEMA not in (", schemas), ")"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.TABLE))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(TABSCHEMA) || '.' || TABNAME as name, 'TABLE' as type from SYSCAT.TABLES where TABSCHEMA not in (", schemas), ") and TYPE != 'V'"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.FOREIGN_KEY))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(TABSCHEMA) || '.' || CONSTNAME as name, 'FOREIGN KEY' as type from SYSCAT.TABCONST where TABSCHEMA not in (", schemas), ") and TYPE = 'F'"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.PRIMARY_KEY))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(TABSCHEMA) || '.' || CONSTNAME as name, 'PRIMARY KEY' as type from SYSCAT.TABCONST where TABSCHEMA not in (", schemas), ") and TYPE = 'P'"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.INDEX))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(TABSCHEMA) || '.' || CONSTNAME as name, 'INDEX' as type from SYSCAT.TABCONST where TABSCHEMA not in (", schemas), ") and TYPE = 'U'"), separator);
                    else if (type.Equals(SqlDynamite.Common.ObjectType.SEQUENCE))
                        query = string.Concat(string.Concat(string.Concat("select TRIM(OWNER) || '.' || SEQNAME as name, 'SEQUENCE' as type from SYSCAT.SEQUENCES where OWNER not in (", schemas), ")"), separator);
                    // Types with no case above, such as COMPUTED_COLUMN, add nothing.
                    if (query != null)
                        link = FSharpList<string>.Cons(query, link);
                    n = n - 1;
                }
            }
        }
    }
}
