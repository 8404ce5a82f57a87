/*
 * Turns rows of ADO.NET metadata tables into F# lists: one class collects first-column text, and
 * three classes collect (name, object type) pairs from the first two columns, mapping the type
 * text through MetadataFinder.String2ObjectType. Each is a two-argument F# closure whose Invoke(n,
 * acc) walks indices n-1 down to 0 and conses each item onto acc, so the first n rows come out in
 * row order ahead of whatever acc already held. The rows are captured in the constructor and read
 * on every call.
 */
using System;
using System.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;

namespace App.Scripting
{
    internal static class MetadataReaders
    {
        [Serializable]
        internal class SchemaNameReader : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
        {
            public DataTable schema;

            internal SchemaNameReader(DataTable schema)
            {
                this.schema = schema;
            }

            /// <summary>
            /// For rows "a", "b", "c", n = 3 and an empty acc, it conses "c", then "b", then "a",
            /// giving [a; b; c]. An n of zero or less returns acc untouched, and an n above the row
            /// count fails at the row indexer.
            /// </summary>
            public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
            {
                while (n > 0)
                {
                    string name = schema.Rows[n - 1][0].ToString();
                    acc = FSharpList<string>.Cons(name, acc);
                    n--;
                }
                return acc;
            }
        }

        [Serializable]
        internal class NamedObjectRowReader : OptimizedClosures.FSharpFunc<int, FSharpList<Tuple<string, ObjectType>>, FSharpList<Tuple<string, ObjectType>>>
        {
            public DataRowCollection list;

            internal NamedObjectRowReader(DataRowCollection list)
            {
                this.list = list;
            }

            public override FSharpList<Tuple<string, ObjectType>> Invoke(int n, FSharpList<Tuple<string, ObjectType>> acc)
            {
                while (n > 0)
                {
                    DataRow row = list[n - 1];
                    // Both cells are trimmed, so surrounding spaces never reach the name or the
                    // type lookup; column 0 holds the name and column 1 the type text.
                    Tuple<string, ObjectType> item = new Tuple<string, ObjectType>(row[0].ToString().Trim(), MetadataFinder.String2ObjectType(row[1].ToString().Trim()));
                    acc = FSharpList<Tuple<string, ObjectType>>.Cons(item, acc);
                    n--;
                }
                return acc;
            }
        }

        [Serializable]
        internal class NamedObjectRowCollector : OptimizedClosures.FSharpFunc<int, FSharpList<Tuple<string, ObjectType>>, FSharpList<Tuple<string, ObjectType>>>
        {
            public DataRowCollection list;

            internal NamedObjectRowCollector(DataRowCollection list)
            {
                this.list = list;
            }

            /// <summary>
            /// Walks the rows the same way as NamedObjectRowReader and yields the same pairs in the
            /// same order.
            /// </summary>
            public override FSharpList<Tuple<string, ObjectType>> Invoke(int n, FSharpList<Tuple<string, ObjectType>> acc)
            {
                while (n > 0)
                {
                    DataRow row = list[n - 1];
                    Tuple<string, ObjectType> item = new Tuple<string, ObjectType>(row[0].ToString().Trim(), MetadataFinder.String2ObjectType(row[1].ToString().Trim()));
                    acc = FSharpList<Tuple<string, ObjectType>>.Cons(item, acc);
                    n--;
                }
                return acc;
            }
        }

        [Serializable]
        internal class NamedObjectTypedRowReader : OptimizedClosures.FSharpFunc<int, FSharpList<Tuple<string, ObjectType>>, FSharpList<Tuple<string, ObjectType>>>
        {
            public DataRowCollection rows;

            internal NamedObjectTypedRowReader(DataRowCollection rows)
            {
                this.rows = rows;
            }

            public override FSharpList<Tuple<string, ObjectType>> Invoke(int n, FSharpList<Tuple<string, ObjectType>> acc)
            {
                while (n > 0)
                {
                    // The type cell is read before the name cell, but the pair built is the same
                    // trimmed name and mapped type as in the two classes above.
                    string typeName = rows[n - 1][1].ToString().Trim();
                    ObjectType type = MetadataFinder.String2ObjectType(typeName);
                    acc = FSharpList<Tuple<string, ObjectType>>.Cons(new Tuple<string, ObjectType>(rows[n - 1][0].ToString().Trim(), type), acc);
                    n--;
                }
                return acc;
            }
        }
    }
}
