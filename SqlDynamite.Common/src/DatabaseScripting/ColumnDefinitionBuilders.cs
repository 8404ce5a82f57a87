/*
 * Holds F# function objects that turn DataTable rows and string arrays into the pieces of column
 * and argument lists for generated scripts. Four of them take a count n and an accumulator and
 * walk indices n-1 down to 0, prepending each item so the result keeps table or array order ahead
 * of whatever acc already held. FieldSignatureJoiner appends to a string instead.
 * ColumnDefinitionFormatter formats one row, and its type matches the definition parameter of
 * ColumnDefinitionListBuilder.
 */
using System;
using System.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;

namespace DatabaseScripting
{
  internal static class ColumnDefinitionBuilders
  {
    [Serializable]
    internal sealed class TrimmedNameListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable dbs;

      internal TrimmedNameListBuilder(DataTable dbs)
      {
        this.dbs = dbs;
      }

      /// <summary>
      /// Example: rows "a " and "b", n = 2, acc empty: "b" is consed first, then "a", giving ["a";
      /// "b"]. An n of zero or less returns acc untouched, and n must not exceed the row count.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string name = dbs.Rows[n - 1][0].ToString().Trim();
          acc = FSharpList<string>.Cons(name, acc);
          n = n - 1;
        }
        return acc;
      }
    }

    [Serializable]
    internal sealed class ColumnDefinitionFormatter : FSharpFunc<DataRow, string>
    {
      internal ColumnDefinitionFormatter()
      {
      }

      public override string Invoke(DataRow record)
      {
        // Each definition gets a leading newline and tab and a trailing comma, so a row with
        // column_name id and type int yields "\n\tid int,".
        return String.Concat("\n\t" + record["column_name"].ToString() + " " + record["type"].ToString(), ",");
      }
    }

    [Serializable]
    internal sealed class ColumnDefinitionListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable fields;
      public FSharpFunc<DataRow, string> definition;

      internal ColumnDefinitionListBuilder(DataTable fields, FSharpFunc<DataRow, string> definition)
      {
        this.fields = fields;
        this.definition = definition;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // Rows go through the supplied definition function in descending index order, but
          // prepending restores ascending order in the list.
          acc = FSharpList<string>.Cons(definition.Invoke(fields.Rows[n - 1]), acc);
          n = n - 1;
        }
        return acc;
      }
    }

    [Serializable]
    internal sealed class ColumnValueListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable lst;

      internal ColumnValueListBuilder(DataTable lst)
      {
        this.lst = lst;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // Unlike the trimmed builder, the first column's text is kept as it is.
          acc = FSharpList<string>.Cons(lst.Rows[n - 1][0].ToString(), acc);
          n = n - 1;
        }
        return acc;
      }
    }

    [Serializable]
    internal sealed class FieldSignatureJoiner : OptimizedClosures.FSharpFunc<int, string, string>
    {
      public string[] fieldNames;
      public string[] fieldTypes;

      internal FieldSignatureJoiner(string[] fieldNames, string[] fieldTypes)
      {
        this.fieldNames = fieldNames;
        this.fieldTypes = fieldTypes;
      }

      /// <summary>
      /// This appends rather than prepends, so the output runs from index n-1 down to 0, and every
      /// entry but the one for index 0 gets a comma. With names a,b, types int,text, n = 2 and acc
      /// empty, it produces "\n\tb text," then "\n\ta int".
      /// </summary>
      public override string Invoke(int n, string acc)
      {
        while (n >= 1)
        {
          string separator = n > 1 ? "," : "";
          acc = acc + "\n\t" + fieldNames[n - 1] + " " + fieldTypes[n - 1] + separator;
          n = n - 1;
        }
        return acc;
      }
    }

    [Serializable]
    internal sealed class ArgumentTypeListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public string[] argumentTypes;

      internal ArgumentTypeListBuilder(string[] argumentTypes)
      {
        this.argumentTypes = argumentTypes;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          acc = FSharpList<string>.Cons(argumentTypes[n - 1], acc);
          n = n - 1;
        }
        return acc;
      }
    }
  }
}
