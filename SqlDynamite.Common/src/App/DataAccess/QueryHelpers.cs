/*
 * Builds SQL text for an Advantage data dictionary as F# function objects that
 * SybaseAdvantageMetadataFinder constructs and invokes directly. The list builders share one
 * shape: Invoke(n, acc) walks indices from n down to 1 and conses each item onto acc, so the
 * returned list keeps source order; n is normally the row or type count. FieldListBuilder calls a
 * ColumnDefinitionBuilder for each column row, and that builder uses FieldTypeMatcher to look up
 * the type name in the finder's typeMappings. SearchQueryBuilder and ObjectListQueryBuilder turn a
 * list of object types into SELECT fragments joined by union all, and they skip types that have no
 * query.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;

namespace App.DataAccess
{
    internal static class QueryHelpers
    {
        /// <summary>
        /// Doubles every single quote so the text can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s; null passes through unchanged. Percent and underscore are left as they
        /// are, so they still act as LIKE wildcards.
        /// </summary>
        private static string EscapeLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Predicate over (Field_Type number, type name) pairs, bound to one SYSTEM.COLUMNS row.
        /// </summary>
        [Serializable]
        internal sealed class FieldTypeMatcher : FSharpFunc<Tuple<int, string>, bool>
        {
            public DataRow record;

            internal FieldTypeMatcher(DataRow record)
            {
                this.record = record;
            }

            public override bool Invoke(Tuple<int, string> item)
            {
                // Field_Type is parsed from its string form on every call, so a non-numeric value
                // throws FormatException.
                return item.Item1 == int.Parse(record["Field_Type"].ToString());
            }
        }

        [Serializable]
        internal sealed class ColumnDefinitionBuilder : FSharpFunc<DataRow, string>
        {
            public SybaseAdvantageMetadataFinder @this;

            public override string Invoke(DataRow record)
            {
                // Find returns the first pair whose number matches and throws KeyNotFoundException
                // when none does, so an unmapped Field_Type aborts the whole script.
                string dataType = ListModule.Find(new FieldTypeMatcher(record), this.@this.typeMappings).Item2;
                // The size suffix depends on the lower-cased type name: character and binary types
                // get (Field_Length), numeric gets (Field_Length, Field_Decimal), double gets
                // (Field_Decimal), and the rest get none. E.g. Name Price, Field_Type 2, length
                // 10, decimal 2 gives a newline, a tab, then "Price numeric(10, 2) ".
                return "\n\t" + record["Name"].ToString().Trim() + " " + dataType
                    + (new List<string> { "char", "varchar", "nchar", "cichar", "nvarchar", "raw", "varbinary" }.Contains(dataType.ToLower()) ? "(" + record["Field_Length"].ToString().Trim() + ") "
                       : (dataType.ToLower().Equals("numeric") ? "(" + record["Field_Length"].ToString().Trim() + ", " + record["Field_Decimal"].ToString().Trim() + ") "
                          : (dataType.ToLower().Equals("double") ? "(" + record["Field_Decimal"].ToString().Trim() + ") " : "")));
            }
        }

        /// <summary>
        /// Joins the per-row column lines of a fields table into a list in row order, with rowdef
        /// producing each line.
        /// </summary>
        [Serializable]
        internal sealed class FieldListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable fields;
            public FSharpFunc<DataRow, string> rowdef;

            internal FieldListBuilder(DataTable fields, FSharpFunc<DataRow, string> rowdef)
            {
                this.fields = fields;
                this.rowdef = rowdef;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (true)
                {
                    if (n <= 0)
                        return acc;
                    // Every row but the last gets a trailing comma (n < Rows.Count): with 3 rows,
                    // rows 1 and 2 end in a comma and row 3 does not. This holds only if the first
                    // call passes n equal to Rows.Count. An empty table yields an empty list.
                    string currDef = this.rowdef.Invoke(fields.Rows[n - 1]) + (n < fields.Rows.Count ? "," : "");
                    n = n - 1;
                    acc = FSharpList<string>.Cons(currDef, acc);
                }
            }
        }

        [Serializable]
        internal sealed class NameListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable lst;

            internal NameListBuilder(DataTable lst)
            {
                this.lst = lst;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (true)
                {
                    if (n <= 0)
                        return acc;
                    // Column 0 of each row as a string; a DBNull value becomes an empty string
                    // through ToString.
                    string currDef = lst.Rows[n - 1][0].ToString();
                    n = n - 1;
                    acc = FSharpList<string>.Cons(currDef, acc);
                }
            }
        }

        /// <summary>
        /// Builds one LIKE query per searchable type over the text of its definition: procedures'
        /// SQL_Script, triggers' Trig_Container, views' View_Stmt and functions' Implementation.
        /// Other types only decrement n.
        /// </summary>
        [Serializable]
        internal sealed class SearchQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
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
                while (true)
                {
                    if (n <= 0)
                        return acc;
                    // A fragment gets " union all " only if a later type already added one. E.g.
                    // [VIEW; TABLE; PROCEDURE]: PROCEDURE comes first with acc empty and gets
                    // none, TABLE is skipped, and VIEW sees a non-empty acc and gets the union.
                    // The first call must pass an empty acc.
                    string union = (string.Join("", acc).Length > 0 && n < types.Length) ? " union all " : "";
                    // Case-sensitive search compares the raw column. Otherwise the column is
                    // wrapped in lower() and the text is lowered with ToLower, so both sides
                    // compare in lower case.
                    if (caseSensitive)
                        if (types[n - 1].Equals(ObjectType.PROCEDURE))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name as name, 'PROCEDURE' as type from SYSTEM.STOREDPROCEDURES where SQL_Script like '%{0}%'" + union, EscapeLiteral(searchStr)), acc);
                            n--;
                        }
                        else if (types[n - 1].Equals(ObjectType.TRIGGER))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name as name, 'TRIGGER' as type from SYSTEM.TRIGGERS where Trig_Container like '%{0}%'" + union, EscapeLiteral(searchStr)), acc);
                            n--;
                        }
                        else if (types[n - 1].Equals(ObjectType.VIEW))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name, 'VIEW' as type from SYSTEM.VIEWS where View_Stmt like '%{0}%'" + union, EscapeLiteral(searchStr)), acc);
                            n--;
                        }
                        else if (types[n - 1].Equals(ObjectType.FUNCTION))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name as name, 'FUNCTION' as type from SYSTEM.FUNCTIONS where Implementation like '%{0}%'" + union, EscapeLiteral(searchStr)), acc);
                            n--;
                        }
                        else
                        {
                            n--;
                        }
                    else
                    {
                        if (types[n - 1].Equals(ObjectType.PROCEDURE))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name as name, 'PROCEDURE' as type from SYSTEM.STOREDPROCEDURES where lower(SQL_Script) like '%{0}%'" + union, EscapeLiteral(searchStr.ToLower())), acc);
                            n--;
                        }
                        else if (types[n - 1].Equals(ObjectType.TRIGGER))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name as name, 'TRIGGER' as type from SYSTEM.TRIGGERS where lower(Trig_Container) like '%{0}%'" + union,
                              EscapeLiteral(searchStr.ToLower())), acc);
                            n--;
                        }
                        else if (types[n - 1].Equals(ObjectType.VIEW))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name, 'VIEW' as type from SYSTEM.VIEWS where lower(View_Stmt) like '%{0}%'" + union, EscapeLiteral(searchStr.ToLower())), acc);
                            n--;
                        }
                        else if (types[n - 1].Equals(ObjectType.FUNCTION))
                        {
                            acc = FSharpList<string>.Cons(string.Format("select Name as name, 'FUNCTION' as type from SYSTEM.FUNCTIONS where lower(Implementation) like '%{0}%'" + union, EscapeLiteral(searchStr.ToLower())), acc);
                            n--;
                        }
                        else
                        {
                            n--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists every object of each requested type, one unfiltered SELECT per type. acc is
        /// expected to start holding startQuery, which stays as the last element.
        /// </summary>
        [Serializable]
        internal sealed class ObjectListQueryBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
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
                while (true)
                {
                    if (n <= 0)
                        return acc;
                    // Because acc is seeded with startQuery, its joined length equals startQuery's
                    // until some fragment is added. A fragment gets " union all " only when a
                    // later type already added one, so the last SELECT runs straight into
                    // startQuery.
                    string union = (string.Join("", acc).Length != startQuery.Length && n < types.Length) ? " union all " : "";
                    if (types[n - 1].Equals(ObjectType.PROCEDURE))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'PROCEDURE' as type from SYSTEM.STOREDPROCEDURES" + union, acc);
                        n--;
                    }
                    else if (types[n - 1].Equals(ObjectType.TRIGGER))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'TRIGGER' as type from SYSTEM.TRIGGERS" + union, acc);
                        n--;
                    }
                    else if (types[n - 1].Equals(ObjectType.VIEW))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'VIEW' as type from SYSTEM.VIEWS" + union, acc);
                        n--;
                    }
                    else if (types[n - 1].Equals(ObjectType.FUNCTION))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'FUNCTION' as type from SYSTEM.FUNCTIONS" + union, acc);
                        n--;
                    }
                    else if (types[n - 1].Equals(ObjectType.TABLE))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'TABLE' as type from SYSTEM.TABLES" + union, acc);
                        n--;
                    }
                    else if (types[n - 1].Equals(ObjectType.FOREIGN_KEY))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'FOREIGN KEY' as type from SYSTEM.RELATIONS" + union, acc);
                        n--;
                    }
                    else if (types[n - 1].Equals(ObjectType.INDEX))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'INDEX' as type from SYSTEM.INDEXES" + union, acc);
                        n--;
                    }
                    else if (types[n - 1].Equals(ObjectType.PACKAGE))
                    {
                        acc = FSharpList<string>.Cons("select Name, 'PACKAGE' as type from SYSTEM.PACKAGES" + union, acc);
                        n--;
                    }
                    else
                    {
                        // Types without a catalog query here are skipped.
                        n--;
                    }
                }
            }
        }
    }
}
