/*
 * Builds SQL text fragments for a catalog exposed through V_CATALOG views, packaged as F# function
 * objects. Each accumulator's Invoke(n, acc) walks indices n down to 1 and conses each result onto
 * the front of acc, so the returned list holds items in forward order ahead of whatever acc
 * already held. The two query builders append " union all " to a fragment when earlier output
 * exists and it is not for the last type, so joining the list with no delimiter yields one union
 * query. ColumnDefinitionFormatter renders one column-metadata row, and
 * ColumnDefinitionAccumulator applies it across a table's rows.
 */
using System;
using System.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;

namespace App.DataAccess
{
    internal static class CatalogScripts
    {
        [Serializable]
        internal sealed class ColumnDefinitionFormatter : FSharpFunc<DataRow, string>
        {
            internal ColumnDefinitionFormatter()
            {
            }

            /// <summary>
            /// Requires the row to carry column_name, type_name, length, precision, scale,
            /// nullable, COLUMN_DEFAULT and IS_IDENTITY; nullable and IS_IDENTITY are cast directly
            /// to bool, so a DBNull there throws InvalidCastException.
            /// </summary>
            public override string Invoke(DataRow record)
            {
                // Starts with a newline and a tab so that definitions joined together each sit on
                // their own indented line.
                var column = "\n\t" + record["column_name"].ToString() + " " + record["type_name"].ToString() + " ";

                string size;
                // Upper-casing makes the match case-insensitive, so "varchar" and "VARCHAR" both
                // take the length branch; unlisted types get no size suffix.
                switch (record["type_name"].ToString().ToUpper())
                {
                    case "CHARACTER":
                    case "VARCHAR":
                    case "LONG VARCHAR":
                    case "BINARY":
                    case "VARBINARY":
                    case "LONG VARBINARY":
                    case "BYTEA":
                    case "RAW":
                        size = "(" + record["length"].ToString().Trim() + ")";
                        break;
                    case "DECIMAL":
                    case "NUMERIC":
                    case "NUMBER":
                    case "MONEY":
                        // Example: precision 10 and scale 2 give "(10, 2)".
                        size = "(" + record["precision"].ToString().Trim() + ", " + record["scale"].ToString().Trim() + ")";
                        break;
                    default:
                        size = "";
                        break;
                }

                var nullable = (bool)record["nullable"];
                // A DBNull default adds nothing; any other value is trimmed and prefixed with "
                // DEFAULT ".
                var defaultValue = record["COLUMN_DEFAULT"] is DBNull
                    ? ""
                    : " DEFAULT " + record["COLUMN_DEFAULT"].ToString().Trim();
                var identity = (bool)record["IS_IDENTITY"] ? " IDENTITY" : "";
                var nullability = nullable ? "NULL" : "NOT NULL";

                // Every definition ends with a comma, including the last one.
                return string.Concat(column, size, nullability, defaultValue, identity, ",");
            }
        }

        /// <summary>
        /// Applies the supplied row formatter to the first n rows of fields.
        /// </summary>
        [Serializable]
        internal sealed class ColumnDefinitionAccumulator : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable fields;
            public FSharpFunc<DataRow, string> definition;

            internal ColumnDefinitionAccumulator(DataTable fields, FSharpFunc<DataRow, string> definition)
            {
                this.fields = fields;
                this.definition = definition;
            }

            /// <summary>
            /// Example: n = 3 conses row 2, then row 1, then row 0, giving [def0; def1; def2]
            /// followed by the original acc. n of zero or less returns acc untouched; n above
            /// Rows.Count throws when the rows are indexed.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    acc = FSharpList<string>.Cons(definition.Invoke(fields.Rows[n - 1]), acc);
                    n--;
                }
                return acc;
            }
        }

        /// <summary>
        /// Builds text-search queries over view and function definitions; other object types in the
        /// list add nothing.
        /// </summary>
        [Serializable]
        internal sealed class ObjectSearchQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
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

            /// <summary>
            /// Doubles single quotes so the search text stays inside the quoted literal; % and _
            /// are left alone and keep their LIKE meaning. Null passes through as null.
            /// </summary>
            private static string EscapeLiteral(string value) => value?.Replace("'", "''");

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    // Example with types [VIEW; FUNCTION] and empty acc: at n = 2 acc is empty and
                    // n equals the length, so FUNCTION gets no separator; at n = 1 acc has text
                    // and 1 < 2, so VIEW gets " union all ", giving "VIEW query union all FUNCTION
                    // query".
                    var separator = string.Join("", acc).Length > 0 && n < types.Length ? " union all " : "";
                    var type = types[n - 1];
                    if (caseSensitive)
                    {
                        if (type.Equals(ObjectType.VIEW))
                            acc = FSharpList<string>.Cons(string.Format("select TABLE_SCHEMA || '.' || TABLE_NAME, 'VIEW' as type from V_CATALOG.VIEWS where VIEW_DEFINITION like '%{0}%'" + separator, EscapeLiteral(searchStr)), acc);
                        else if (type.Equals(ObjectType.FUNCTION))
                            acc = FSharpList<string>.Cons(string.Format("select SCHEMA_NAME || '.' || FUNCTION_NAME as name, 'FUNCTION' as type from V_CATALOG.USER_FUNCTIONS where FUNCTION_DEFINITION like '%{0}%'" + separator, EscapeLiteral(searchStr)), acc);
                    }
                    else
                    {
                        // Insensitive search lowers both the stored definition and the search text
                        // before LIKE.
                        if (type.Equals(ObjectType.VIEW))
                            acc = FSharpList<string>.Cons(string.Format("select TABLE_SCHEMA || '.' || TABLE_NAME, 'VIEW' as type from V_CATALOG.VIEWS where lower(VIEW_DEFINITION) like '%{0}%'" + separator, EscapeLiteral(searchStr.ToLower())), acc);
                        else if (type.Equals(ObjectType.FUNCTION))
                            acc = FSharpList<string>.Cons(string.Format("select SCHEMA_NAME || '.' || FUNCTION_NAME as name, 'FUNCTION' as type from V_CATALOG.USER_FUNCTIONS where lower(FUNCTION_DEFINITION) like '%{0}%'" + separator, EscapeLiteral(searchStr.ToLower())), acc);
                    }
                    n--;
                }
                return acc;
            }
        }

        /// <summary>
        /// Collects the first column of the first n rows as strings, in row order, ahead of acc.
        /// </summary>
        [Serializable]
        internal sealed class ColumnNameAccumulator : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable lst;

            internal ColumnNameAccumulator(DataTable lst)
            {
                this.lst = lst;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    acc = FSharpList<string>.Cons(lst.Rows[n - 1][0].ToString(), acc);
                    n--;
                }
                return acc;
            }
        }

        /// <summary>
        /// Builds a listing query that names objects of each requested type; types without a branch
        /// below add nothing.
        /// </summary>
        [Serializable]
        internal sealed class ObjectListQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public FSharpList<ObjectType> types;
            /// <summary>
            /// Expected to be the text acc already holds on entry, since the separator test
            /// compares acc's joined length with it.
            /// </summary>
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
                    // A separator is added only once acc holds more than startQuery and the
                    // current type is not the last one; as the list is built backwards, this
                    // places " union all " between consecutive fragments and never after the final
                    // one.
                    var separator = string.Join("", acc).Length != startQuery.Length && n < types.Length ? " union all " : "";
                    var type = types[n - 1];
                    // Each branch returns schema-qualified names with a literal type label, except
                    // TYPE, which returns the bare TYPE_NAME.
                    if (type.Equals(ObjectType.PROCEDURE))
                        acc = FSharpList<string>.Cons("select SCHEMA_NAME || '.' || PROCEDURE_NAME as name, 'PROCEDURE' as type from V_CATALOG.USER_PROCEDURES" + separator, acc);
                    else if (type.Equals(ObjectType.VIEW))
                        acc = FSharpList<string>.Cons("select TABLE_SCHEMA || '.' || TABLE_NAME as name, 'VIEW' as type from V_CATALOG.VIEWS" + separator, acc);
                    else if (type.Equals(ObjectType.FUNCTION))
                        acc = FSharpList<string>.Cons("select SCHEMA_NAME || '.' || FUNCTION_NAME as name, 'FUNCTION' as type from V_CATALOG.USER_FUNCTIONS" + separator, acc);
                    else if (type.Equals(ObjectType.TABLE))
                        acc = FSharpList<string>.Cons("select TABLE_SCHEMA || '.' || TABLE_NAME as name, 'TABLE' as type from V_CATALOG.TABLES" + separator, acc);
                    else if (type.Equals(ObjectType.FOREIGN_KEY))
                        acc = FSharpList<string>.Cons("select TABLE_SCHEMA || '.' || CONSTRAINT_NAME as name, 'FOREIGN KEY' as type from V_CATALOG.FOREIGN_KEYS" + separator, acc);
                    else if (type.Equals(ObjectType.PRIMARY_KEY))
                        acc = FSharpList<string>.Cons("select TABLE_SCHEMA || '.' || CONSTRAINT_NAME as name, 'PRIMARY KEY' as type from V_CATALOG.PRIMARY_KEYS" + separator, acc);
                    else if (type.Equals(ObjectType.TYPE))
                        acc = FSharpList<string>.Cons("select TYPE_NAME as name, 'TYPE' as type from V_CATALOG.TYPES" + separator, acc);
                    else if (type.Equals(ObjectType.SEQUENCE))
                        acc = FSharpList<string>.Cons("select SEQUENCE_SCHEMA || '.' || SEQUENCE_NAME as name, 'SEQUENCE' as type from V_CATALOG.SEQUENCES" + separator, acc);
                    n--;
                }
                return acc;
            }
        }
    }
}
