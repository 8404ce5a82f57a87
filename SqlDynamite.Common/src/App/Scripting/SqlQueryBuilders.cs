/*
 * Builds SQL text as F# lists: one closure renders a single column-definition line from a metadata
 * DataTable, another applies such a closure to each row index, one collects first cells, and two
 * emit INFORMATION_SCHEMA selects joined by " union all ", one searching object definitions for a
 * text and one listing a catalog's objects. The fold-style Invoke(n, acc) methods walk indices n-1
 * down to 0 and cons, keeping index order ahead of acc. Text placed inside SQL literals passes
 * through Quote first.
 */
using System;
using System.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;

namespace App.Scripting
{
    internal static class SqlQueryBuilders
    {
        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null comes back as null, which string.Format and concatenation render as
        /// empty text.
        /// </summary>
        private static string Quote(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        [Serializable]
        internal class ColumnDefinitionFormatter : FSharpFunc<int, string>
        {
            public DataTable fields;

            internal ColumnDefinitionFormatter(DataTable fields)
            {
                this.fields = fields;
            }

            /// <summary>
            /// Needs the column_name, type_name and nullable columns, plus length, or precision and
            /// scale, only when the type calls for them; the returned line always ends in a comma.
            /// </summary>
            public override string Invoke(int index)
            {
                DataRow row = fields.Rows[index];
                string begTxt = "\n\t" + row["column_name"].ToString() + " " + row["type_name"].ToString() + " ";
                string midText;
                // The type is matched lower-cased, while begTxt keeps its original spelling. For
                // id, decimal, precision 10, scale 2, nullable 0 the result is "\n\tid decimal
                // (10, 2 ) NOT NULL,"; an int column gives "\n\tid int NOT NULL,".
                switch (row["type_name"].ToString().ToLower())
                {
                    case "char":
                    case "character varying":
                        midText = "(" + row["length"].ToString().Trim() + " ) ";
                        break;
                    case "decimal":
                        midText = "(" + row["precision"].ToString().Trim() + ", " + row["scale"].ToString().Trim() + " ) ";
                        break;
                    default:
                        midText = "";
                        break;
                }
                // Only the exact text 1 after trimming means nullable; any other value, including
                // an empty cell, gives NOT NULL.
                string lastPart = row["nullable"].ToString().Trim() == "1" ? "NULL" : "NOT NULL";
                return begTxt + midText + lastPart + ",";
            }
        }

        [Serializable]
        internal class RowDefinitionAccumulator : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpFunc<int, string> rowdef;

            internal RowDefinitionAccumulator(FSharpFunc<int, string> rowdef)
            {
                this.rowdef = rowdef;
            }

            /// <summary>
            /// With a ColumnDefinitionFormatter and n equal to the row count, the list holds every
            /// column line in table order; the last line still carries its trailing comma.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    acc = FSharpList<string>.Cons(rowdef.Invoke(n - 1), acc);
                    n--;
                }
                return acc;
            }
        }

        [Serializable]
        internal class FirstColumnCollector : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable Table;

            internal FirstColumnCollector(DataTable table)
            {
                this.Table = table;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    acc = FSharpList<string>.Cons(Table.Rows[n - 1][0].ToString(), acc);
                    n--;
                }
                return acc;
            }
        }

        [Serializable]
        internal class ObjectSearchQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<ObjectType> types;
            public string searchStr;
            public bool caseSensitive;

            internal ObjectSearchQueryBuilder(FSharpList<ObjectType> types, string searchStr, bool caseSensitive)
            {
                this.types = types;
                this.searchStr = searchStr;
                this.caseSensitive = caseSensitive;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    // A separator is appended only when acc already holds text and this is not the
                    // last type. For [PROCEDURE; VIEW] and an empty acc, n = 2 adds the VIEW query
                    // bare, then n = 1 adds the PROCEDURE query ending in " union all ", so
                    // joining gives "...PROCEDURE... union all ...VIEW...". If the last type
                    // yields no query, acc stays empty and the next query also gets none.
                    string seperator = string.Join("", acc).Length > 0 && n < types.Length ? " union all " : "";
                    ObjectType type = types[n - 1];
                    string query = null;
                    // When caseSensitive is false both the stored definition and the search text
                    // are lower-cased, so the LIKE ignores case; a null searchStr then throws at
                    // ToLower, while this branch renders it as '%%'.
                    if (caseSensitive)
                    {
                        if (type.Equals(ObjectType.PROCEDURE))
                            query = string.Format("select ROUTINE_NAME as name, ROUTINE_TYPE as type from INFORMATION_SCHEMA.ROUTINES where ROUTINE_TYPE = 'PROCEDURE' and ROUTINE_DEFINITION like '%{0}%'" + seperator, Quote(searchStr));
                        else if (type.Equals(ObjectType.TRIGGER))
                            query = string.Format("select TRIGGER_NAME as name, 'TRIGGER' as type from INFORMATION_SCHEMA.TRIGGERS where ACTION_STATEMENT like '%{0}%'" + seperator, Quote(searchStr));
                        else if (type.Equals(ObjectType.VIEW))
                            query = string.Format("select TABLE_NAME as name, 'VIEW' as type from INFORMATION_SCHEMA.VIEWS where VIEW_DEFINITION like '%{0}%'" + seperator, Quote(searchStr));
                        else if (type.Equals(ObjectType.FUNCTION))
                            query = string.Format("select ROUTINE_NAME as name, ROUTINE_TYPE as type from INFORMATION_SCHEMA.ROUTINES where ROUTINE_TYPE = 'FUNCTION' and ROUTINE_DEFINITION like '%{0}%'" + seperator, Quote(searchStr));
                    }
                    else
                    {
                        if (type.Equals(ObjectType.PROCEDURE))
                            query = string.Format("select ROUTINE_NAME as name, ROUTINE_TYPE as type from INFORMATION_SCHEMA.ROUTINES where ROUTINE_TYPE = 'PROCEDURE' and lower(ROUTINE_DEFINITION) like '%{0}%'" + seperator, Quote(searchStr.ToLower()));
                        else if (type.Equals(ObjectType.TRIGGER))
                            query = string.Format("select TRIGGER_NAME as name, 'TRIGGER' as type from INFORMATION_SCHEMA.TRIGGERS where lower(ACTION_STATEMENT) like '%{0}%'" + seperator, Quote(searchStr.ToLower()));
                        else if (type.Equals(ObjectType.VIEW))
                            query = string.Format("select TABLE_NAME as name, 'VIEW' as type from INFORMATION_SCHEMA.VIEWS where lower(VIEW_DEFINITION) like '%{0}%'" + seperator, Quote(searchStr.ToLower()));
                        else if (type.Equals(ObjectType.FUNCTION))
                            query = string.Format("select ROUTINE_NAME as name, ROUTINE_TYPE as type from INFORMATION_SCHEMA.ROUTINES where ROUTINE_TYPE = 'FUNCTION' and lower(ROUTINE_DEFINITION) like '%{0}%'" + seperator, Quote(searchStr.ToLower()));
                    }
                    // Types other than PROCEDURE, TRIGGER, VIEW and FUNCTION produce no query and
                    // leave acc unchanged.
                    if (query != null)
                        acc = FSharpList<string>.Cons(query, acc);
                    n--;
                }
                return acc;
            }
        }

        [Serializable]
        internal class CatalogQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public PostgreSqlMetadataFinder @this;
            public FSharpList<ObjectType> types;
            public string startQuery;

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    // acc counts as holding no query yet while its joined text is exactly as long
                    // as startQuery, as when it holds only startQuery. For acc = [startQuery] and
                    // types [TABLE; VIEW], n = 2 adds the VIEW query bare and n = 1 adds the TABLE
                    // query ending in " union all ", giving [TABLE... union all; VIEW...;
                    // startQuery].
                    string seperator = string.Join("", acc).Length != startQuery.Length && n < types.Length ? " union all " : "";
                    // The catalog name from @this.database is quoted and placed in every query, so
                    // only objects of that catalog are listed.
                    string database = Quote(@this.database);
                    ObjectType type = types[n - 1];
                    string query = null;
                    // Keys and indexes come from TABLE_CONSTRAINTS: FOREIGN_KEY and PRIMARY_KEY
                    // match their constraint types and INDEX matches UNIQUE constraints; TABLE
                    // takes only BASE TABLE rows, so views appear only through VIEW.
                    if (type.Equals(ObjectType.PROCEDURE))
                        query = "select ROUTINE_NAME as name, ROUTINE_TYPE as type from INFORMATION_SCHEMA.ROUTINES where ROUTINE_CATALOG = '" + database + "' and ROUTINE_TYPE = 'PROCEDURE'" + seperator;
                    else if (type.Equals(ObjectType.TRIGGER))
                        query = "select TRIGGER_NAME as name, 'TRIGGER' as type from INFORMATION_SCHEMA.TRIGGERS where TRIGGER_CATALOG = '" + database + "'" + seperator;
                    else if (type.Equals(ObjectType.VIEW))
                        query = "select TABLE_NAME as name, 'VIEW' as type from INFORMATION_SCHEMA.VIEWS where TABLE_CATALOG = '" + database + "'" + seperator;
                    else if (type.Equals(ObjectType.FUNCTION))
                        query = "select ROUTINE_NAME as name, ROUTINE_TYPE as type from INFORMATION_SCHEMA.ROUTINES where ROUTINE_CATALOG = '" + database + "' and ROUTINE_TYPE = 'FUNCTION'" + seperator;
                    else if (type.Equals(ObjectType.TABLE))
                        query = "select TABLE_NAME as name, TABLE_TYPE as type from INFORMATION_SCHEMA.TABLES where TABLE_CATALOG = '" + database + "' and TABLE_TYPE = 'BASE TABLE'" + seperator;
                    else if (type.Equals(ObjectType.FOREIGN_KEY))
                        query = "select CONSTRAINT_NAME as name, CONSTRAINT_TYPE as type from INFORMATION_SCHEMA.TABLE_CONSTRAINTS where TABLE_CATALOG = '" + database + "' and CONSTRAINT_TYPE = 'FOREIGN KEY'" + seperator;
                    else if (type.Equals(ObjectType.PRIMARY_KEY))
                        query = "select CONSTRAINT_NAME as name, CONSTRAINT_TYPE as type from INFORMATION_SCHEMA.TABLE_CONSTRAINTS where TABLE_CATALOG = '" + database + "' and CONSTRAINT_TYPE = 'PRIMARY KEY'" + seperator;
                    else if (type.Equals(ObjectType.INDEX))
                        query = "select CONSTRAINT_NAME as name, CONSTRAINT_TYPE as type from INFORMATION_SCHEMA.TABLE_CONSTRAINTS where TABLE_CATALOG = '" + database + "' and CONSTRAINT_TYPE = 'UNIQUE'" + seperator;
                    else if (type.Equals(ObjectType.SEQUENCE))
                        query = "select SEQUENCE_NAME as name, 'SEQUENCE' as type from INFORMATION_SCHEMA.SEQUENCES where SEQUENCE_CATALOG = '" + database + "'" + seperator;
                    // Types outside the nine handled above add nothing, leaving acc as it was.
                    if (query != null)
                        acc = FSharpList<string>.Cons(query, acc);
                    n--;
                }
                return acc;
            }
        }
    }
}
