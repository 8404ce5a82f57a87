/*
 * Function objects that build column-level SQL text from metadata rows held in DataTables.
 * ColumnDefinitionBuilder turns one row into a column definition line, finding its type name
 * through DomainTypeMatcher in UltraliteMetadataFinder's typeMappings, and ColumnDefinitionList
 * applies it to many rows. The Collect classes and ColumnDefinitionList share one pattern:
 * Invoke(n, acc) reads rows n - 1 down to 0 and conses each result, so passing Rows.Count and an
 * empty list gives values in row order. The three predicates test an ObjectType against one fixed
 * kind.
 */
using System;
using System.Data;
using System.Diagnostics;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;

namespace DatabaseScripting
{
    internal static class SqlColumnDefinitions
    {
        [Serializable]
        internal sealed class DomainTypeMatcher : FSharpFunc<Tuple<int, string>, bool>
        {
            public DataRow record;

            [DebuggerNonUserCode]
            internal DomainTypeMatcher(DataRow record)
            {
                this.record = record;
            }

            public override bool Invoke(Tuple<int, string> item)
            {
                // The domain column is parsed as an integer for each row tested, so a value that
                // isn't numeric raises a FormatException.
                return item.Item1 == int.Parse(record["domain"].ToString());
            }
        }

        [Serializable]
        internal sealed class ColumnDefinitionBuilder : FSharpFunc<DataRow, string>
        {
            /// <summary>
            /// Must be set before Invoke, because typeMappings is read from it.
            /// </summary>
            public UltraliteMetadataFinder @this;

            public override string Invoke(DataRow record)
            {
                // If no mapping's number equals the row's domain, List.find raises
                // KeyNotFoundException.
                Tuple<int, string> mapping = ListModule.Find<Tuple<int, string>>(new DomainTypeMatcher(record), @this.typeMappings);
                string typeName = mapping.Item2;
                string header = "\n\t" + record["column_name"].ToString() + " " + typeName + " ";
                string domainInfo = record["domain_info"].ToString().Trim();
                string size;
                string lowerTypeName = typeName.ToLower();

                // Only the character types get a length. The comparison uses the lowercased name,
                // so "VARCHAR" matches as well.
                if (string.Equals(lowerTypeName, "char") || string.Equals(lowerTypeName, "varchar") || string.Equals(lowerTypeName, "nchar") || string.Equals(lowerTypeName, "nvarchar"))
                {
                    string length;
                    // domain_info "-1" gives "(max)".
                    if (!string.Equals(domainInfo, "-1"))
                    {
                        length = domainInfo;
                    }
                    else
                    {
                        length = "max";
                    }
                    size = "(" + length + ")";
                }
                else
                {
                    size = "";
                }

                string nulls = record["nulls"].ToString().Trim();
                string nullability;
                if (string.Equals(nulls, "Y"))
                {
                    nullability = " NULL";
                }
                else
                {
                    nullability = " NOT NULL";
                }

                string defaultValue;
                if (!string.Equals(record["default"].ToString(), ""))
                {
                    defaultValue = " DEFAULT " + record["default"].ToString();
                }
                else
                {
                    defaultValue = "";
                }

                // Example: name, varchar, domain_info "50", nulls "N" and no default give
                // "\n\tname varchar (50) NOT NULL,". Every definition ends with a comma.
                return string.Join("", FSharpList<string>.Cons(header, FSharpList<string>.Cons(size, FSharpList<string>.Cons(nullability, FSharpList<string>.Cons(defaultValue, FSharpList<string>.Cons(",", FSharpList<string>.Empty))))));
            }
        }

        [Serializable]
        internal sealed class ColumnDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable fields;
            public FSharpFunc<DataRow, string> definition;

            [DebuggerNonUserCode]
            internal ColumnDefinitionList(DataTable fields, FSharpFunc<DataRow, string> definition)
            {
                this.fields = fields;
                this.definition = definition;
            }

            /// <summary>
            /// Definitions come out in row order, since rows are taken from n - 1 down and consed
            /// in front.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    acc = FSharpList<string>.Cons(this.definition.Invoke(this.fields.Rows[n - 1]), acc);
                    n = n - 1;
                }
                return acc;
            }
        }

        [Serializable]
        internal sealed class IsPrimaryKeyPredicate : FSharpFunc<ObjectType, bool>
        {
            [DebuggerNonUserCode]
            internal IsPrimaryKeyPredicate()
            {
            }

            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType primaryKey = ObjectType.PRIMARY_KEY;
                return objectType.Equals(primaryKey, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        [Serializable]
        internal sealed class IsForeignKeyPredicate : FSharpFunc<ObjectType, bool>
        {
            [DebuggerNonUserCode]
            internal IsForeignKeyPredicate()
            {
            }

            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType foreignKey = ObjectType.FOREIGN_KEY;
                return objectType.Equals(foreignKey, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        [Serializable]
        internal sealed class IsIndexPredicate : FSharpFunc<ObjectType, bool>
        {
            [DebuggerNonUserCode]
            internal IsIndexPredicate()
            {
            }

            public override bool Invoke(ObjectType x)
            {
                ObjectType objectType = x;
                ObjectType index = ObjectType.INDEX;
                return objectType.Equals(index, LanguagePrimitives.GenericEqualityComparer);
            }
        }

        [Serializable]
        internal sealed class CollectTextColumn : OptimizedClosures.FSharpFunc<DataRowCollection, string, int, FSharpList<string>, FSharpList<string>>
        {
            [DebuggerNonUserCode]
            internal CollectTextColumn()
            {
            }

            public override FSharpList<string> Invoke(DataRowCollection rows, string cname, int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    // Reads column cname of the first n rows, for example all definition texts of
                    // an object, in row order.
                    acc = FSharpList<string>.Cons(rows[n - 1][cname].ToString(), acc);
                    n = n - 1;
                }
                return acc;
            }
        }

        [Serializable]
        internal sealed class CollectColumnNames : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataRowCollection rows;

            [DebuggerNonUserCode]
            internal CollectColumnNames(DataRowCollection rows)
            {
                this.rows = rows;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    acc = FSharpList<string>.Cons(this.rows[n - 1]["column_name"].ToString(), acc);
                    n = n - 1;
                }
                return acc;
            }
        }

        [Serializable]
        internal sealed class CollectSortOrders : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataRowCollection rows;

            [DebuggerNonUserCode]
            internal CollectSortOrders(DataRowCollection rows)
            {
                this.rows = rows;
            }

            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    string columnName = this.rows[n - 1]["column_name"].ToString();
                    string order;

                    // Only "A" gives ASC; any other value, including an empty one, gives DESC.
                    // Rows (id, A) and (ts, D) become ["id ASC"; "ts DESC"].
                    if (string.Equals(this.rows[n - 1]["order"].ToString(), "A"))
                    {
                        order = " ASC";
                    }
                    else
                    {
                        order = " DESC";
                    }
                    acc = FSharpList<string>.Cons(columnName + order, acc);
                    n = n - 1;
                }
                return acc;
            }
        }
    }
}
