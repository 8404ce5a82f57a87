/*
 * Builds SQL text pieces from catalog metadata as F# function objects, for use from F#
 * list-folding code. FieldTypeMatcher and ColumnDefinitionBuilder turn one metadata DataRow into a
 * column definition, and ColumnListBuilder applies any such row-to-string function to a whole
 * DataTable. The (int, list) builders walk n down to 1 and cons each piece onto the accumulator,
 * so new pieces come out in ascending order, ahead of whatever the accumulator already held.
 * SearchQueryBuilder and ObjectListQueryBuilder produce per-type SELECTs over SYSTEM tables, meant
 * to be concatenated into one union all query.
 */
using System;
using System.Data;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;

namespace App.Scripting
{
    internal static class QueryFragmentBuilders
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; null passes
        /// through as null.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Predicate for list searches: true when the tuple's integer code equals the row's
        /// Field_Type.
        /// </summary>
        [Serializable]
        internal class FieldTypeMatcher : FSharpFunc<Tuple<int, string>, bool>
        {
            public DataRow record;

            internal FieldTypeMatcher(DataRow record)
            {
                this.record = record;
            }

            public override bool Invoke(Tuple<int, string> item)
            {
                // int.Parse throws if Field_Type is not integer text, which ends the enclosing
                // search.
                return item.Item1 == int.Parse(record["Field_Type"].ToString());
            }
        }

        [Serializable]
        internal class ColumnDefinitionBuilder : FSharpFunc<DataRow, string>
        {
            /// <summary>
            /// No constructor here sets this field; it must be assigned before Invoke, whose
            /// typeMappings lookup dereferences it.
            /// </summary>
            public SybaseAdvantageMetadataFinder @this;

            public override string Invoke(DataRow record)
            {
                // ListModule.Find throws KeyNotFoundException when no mapping has the row's
                // Field_Type code, so every type code in the metadata needs an entry.
                string coltype = ListModule.Find<Tuple<int, string>>(new FieldTypeMatcher(record), this.@this.typeMappings).Item2;
                string def = "\n\t" + record["Name"].ToString().Trim() + " ";
                string length = record["Field_Length"].ToString().Trim();
                string suffix;
                // Matching is case-insensitive, but the emitted type keeps the mapping's own
                // casing.
                switch (coltype.ToLower())
                {
                    case "char":
                    case "varchar":
                    case "nchar":
                    case "cichar":
                    case "nvarchar":
                    case "raw":
                    case "varbinary":
                        // For example, name CODE, type char and Field_Length 10 give "\n\tCODE
                        // char(10) ".
                        suffix = "(" + length + ") ";
                        break;
                    case "numeric":
                        // Numeric takes precision and scale: Field_Length 12 and Field_Decimal 2
                        // give "numeric(12, 2) ".
                        suffix = "(" + record["Field_Length"].ToString().Trim() + ", " + record["Field_Decimal"].ToString().Trim() + ") ";
                        break;
                    case "double":
                        suffix = "(" + record["Field_Decimal"].ToString().Trim() + ") ";
                        break;
                    default:
                        suffix = "";
                        break;
                }
                return def + coltype + suffix;
            }
        }

        /// <summary>
        /// Turns rows 0..n-1 of fields into text with rowdef, in row order, placing a comma after
        /// each row except the table's last.
        /// </summary>
        [Serializable]
        internal class ColumnListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable fields;
            public FSharpFunc<DataRow, string> rowdef;

            internal ColumnListBuilder(DataTable fields, FSharpFunc<DataRow, string> rowdef)
            {
                this.fields = fields;
                this.rowdef = rowdef;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    string record = rowdef.Invoke(fields.Rows[n - 1]);
                    // The comma test uses Rows.Count, not the starting n: with 3 rows and n = 3
                    // the result is [r0",", r1",", r2]; with n = 2 both rows get commas.
                    acc = FSharpList<string>.Cons(record + (n < fields.Rows.Count ? "," : ""), acc);
                    n = n - 1;
                }
                return acc;
            }
        }

        /// <summary>
        /// Prepends the first-column value of rows 0..n-1 to acc, keeping row order.
        /// </summary>
        [Serializable]
        internal class FirstColumnListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable lst;

            internal FirstColumnListBuilder(DataTable lst)
            {
                this.lst = lst;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    acc = FSharpList<string>.Cons(lst.Rows[n - 1][0].ToString(), acc);
                    n = n - 1;
                }
                return acc;
            }
        }

        /// <summary>
        /// Emits one LIKE query per supported type in types[0..n-1]; PROCEDURE, TRIGGER, VIEW and
        /// FUNCTION have queries, other types add nothing.
        /// </summary>
        [Serializable]
        internal class SearchQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<ObjectType> types;
            public string searchStr;
            public bool caseSensitive;

            internal SearchQueryBuilder(FSharpList<ObjectType> types, string searchStr, bool caseSensitive)
            {
                this.types = types;
                this.searchStr = searchStr;
                this.caseSensitive = caseSensitive;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    // The last query gets no separator because n equals types.Length then; any
                    // earlier one gets " union all " once acc holds text. For [PROCEDURE; VIEW]
                    // from an empty acc: VIEW is added bare, then PROCEDURE with " union all ",
                    // joining to "proc union all view".
                    string separator = (string.Join("", acc).Length > 0 && n < types.Length) ? " union all " : "";
                    ObjectType type = types[n - 1];
                    string query = null;
                    if (caseSensitive)
                    {
                        if (type.Equals(ObjectType.PROCEDURE))
                            query = "select Name as name, 'PROCEDURE' as type from SYSTEM.STOREDPROCEDURES where SQL_Script like '%{0}%'";
                        else if (type.Equals(ObjectType.TRIGGER))
                            query = "select Name as name, 'TRIGGER' as type from SYSTEM.TRIGGERS where Trig_Container like '%{0}%'";
                        else if (type.Equals(ObjectType.VIEW))
                            query = "select Name, 'VIEW' as type from SYSTEM.VIEWS where View_Stmt like '%{0}%'";
                        else if (type.Equals(ObjectType.FUNCTION))
                            query = "select Name as name, 'FUNCTION' as type from SYSTEM.FUNCTIONS where Implementation like '%{0}%'";
                    }
                    else
                    {
                        if (type.Equals(ObjectType.PROCEDURE))
                            query = "select Name as name, 'PROCEDURE' as type from SYSTEM.STOREDPROCEDURES where lower(SQL_Script) like '%{0}%'";
                        else if (type.Equals(ObjectType.TRIGGER))
                            query = "select Name as name, 'TRIGGER' as type from SYSTEM.TRIGGERS where lower(Trig_Container) like '%{0}%'";
                        else if (type.Equals(ObjectType.VIEW))
                            query = "select Name, 'VIEW' as type from SYSTEM.VIEWS where lower(View_Stmt) like '%{0}%'";
                        else if (type.Equals(ObjectType.FUNCTION))
                            query = "select Name as name, 'FUNCTION' as type from SYSTEM.FUNCTIONS where lower(Implementation) like '%{0}%'";
                    }
                    if (query != null)
                    {
                        // In case-insensitive mode both the column, through lower(), and the
                        // search text are lowercased so they compare equally. Only quotes are
                        // escaped, so % and _ in the search text still act as LIKE wildcards.
                        string value = caseSensitive ? searchStr : searchStr.ToLower();
                        acc = FSharpList<string>.Cons(string.Format(query + separator, EscapeLiteral(value)), acc);
                    }
                    n = n - 1;
                }
                return acc;
            }
        }

        /// <summary>
        /// Emits one catalog listing query per supported type among eight kinds; other types are
        /// skipped.
        /// </summary>
        [Serializable]
        internal class ObjectListQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<ObjectType> types;
            public string startQuery;

            internal ObjectListQueryBuilder(FSharpList<ObjectType> types, string startQuery)
            {
                this.types = types;
                this.startQuery = startQuery;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    // acc is expected to start as [startQuery]; a separator is added only after
                    // something beyond it has been consed on, and never to the last type. Since
                    // consing prepends, startQuery stays at the end of the list.
                    string separator = (string.Join("", acc).Length != startQuery.Length && n < types.Length) ? " union all " : "";
                    ObjectType type = types[n - 1];
                    string query = null;
                    if (type.Equals(ObjectType.PROCEDURE))
                        query = "select Name, 'PROCEDURE' as type from SYSTEM.STOREDPROCEDURES";
                    else if (type.Equals(ObjectType.TRIGGER))
                        query = "select Name, 'TRIGGER' as type from SYSTEM.TRIGGERS";
                    else if (type.Equals(ObjectType.VIEW))
                        query = "select Name, 'VIEW' as type from SYSTEM.VIEWS";
                    else if (type.Equals(ObjectType.FUNCTION))
                        query = "select Name, 'FUNCTION' as type from SYSTEM.FUNCTIONS";
                    else if (type.Equals(ObjectType.TABLE))
                        query = "select Name, 'TABLE' as type from SYSTEM.TABLES";
                    else if (type.Equals(ObjectType.FOREIGN_KEY))
                        query = "select Name, 'FOREIGN KEY' as type from SYSTEM.RELATIONS";
                    else if (type.Equals(ObjectType.INDEX))
                        query = "select Name, 'INDEX' as type from SYSTEM.INDEXES";
                    else if (type.Equals(ObjectType.PACKAGE))
                        query = "select Name, 'PACKAGE' as type from SYSTEM.PACKAGES";
                    // Skipping an unsupported type leaves the separators right, since each
                    // separator is attached to the earlier query, not the later one.
                    if (query != null)
                        acc = FSharpList<string>.Cons(query + separator, acc);
                    n = n - 1;
                }
                return acc;
            }
        }
    }
}
