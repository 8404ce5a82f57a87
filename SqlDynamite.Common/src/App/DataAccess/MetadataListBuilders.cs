namespace App.DataAccess {

  using Microsoft.FSharp.Core;
  using Microsoft.FSharp.Collections;
  using System;
  using System.Data;
  using SqlDynamite.Common;

  /// <summary>
  /// Each builder loops in place instead of recursing, so stack depth does not grow with the row
  /// count.
  /// </summary>
  internal static class MetadataListBuilders {
    [System.Serializable]
    internal sealed class SchemaRowValueListBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<string>,FSharpList<string>> {
      public DataTable schema;
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal SchemaRowValueListBuilder(DataTable schema) {
        this.schema = schema;
      }
      /// <summary>
      /// Builds the list back to front: rows n-1 down to 0 are consed onto acc, so the result keeps
      /// table order with acc's items after them. For n = 3 and an empty acc the result is [row0;
      /// row1; row2].
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc) {
        while (true) {
          // Zero or a negative n returns acc unchanged. n must not exceed Rows.Count or the
          // indexer throws.
          if (n > 0) {
          } else {
            break;
          }
          // Only the first column of each row is read. A DBNull value becomes its ToString text
          // instead of failing.
          var e = (((this.schema.Rows[n - 1][0]).ToString()));
          var v = n - 1;
          acc = FSharpList<string>.Cons(e, acc);
          n = v;
        }
        return acc;
      }
    }
    [System.Serializable]
    internal sealed class NameTypeListBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<Tuple<string,ObjectType,string>>,FSharpList<Tuple<string,ObjectType,string>>> {
      public MetadataFinder @this;
      public DataRowCollection list;
      public override FSharpList<Tuple<string,ObjectType,string>> Invoke(int n, FSharpList<Tuple<string,ObjectType,string>> acc) {
        while (true) {
          if (n > 0) {
          } else {
            break;
          }
          var e = list[n - 1];
          // Name and type text are trimmed before the type is mapped, so padding from fixed-width
          // columns does not reach String2ObjectType. Every tuple takes the database name from the
          // connection at the time of the call.
          var v = new Tuple<string,ObjectType,string>((e[0]).ToString().Trim(), MetadataFinder.String2ObjectType((e[1]).ToString().Trim()), this.@this._connection.Database);
          var x = n - 1;
          acc = FSharpList<Tuple<string,ObjectType,string>>.Cons(v, acc);
          n = x;
        }
        return acc;
      }
    }
    [System.Serializable]
    internal sealed class NameTypeListBuilderCopy : OptimizedClosures.FSharpFunc<int,FSharpList<Tuple<string,ObjectType,string>>,FSharpList<Tuple<string,ObjectType,string>>> {
      public MetadataFinder @this;
      public DataRowCollection list;
      public override FSharpList<Tuple<string,ObjectType,string>> Invoke(int n, FSharpList<Tuple<string,ObjectType,string>> acc) {
        while (true) {
          if (n > 0) {
          } else {
            break;
          }
          var e = list[n - 1];
          var v = new Tuple<string,ObjectType,string>((e[0]).ToString().Trim(), MetadataFinder.String2ObjectType((e[1]).ToString().Trim()), this.@this._connection.Database);
          var x = n - 1;
          acc = FSharpList<Tuple<string,ObjectType,string>>.Cons(v, acc);
          n = x;
        }
        return acc;
      }
    }
    [System.Serializable]
    internal sealed class RowObjectTypeListBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<Tuple<string,ObjectType,string>>,FSharpList<Tuple<string,ObjectType,string>>> {
      public MetadataFinder @this;
      public DataRowCollection rows;
      public override FSharpList<Tuple<string,ObjectType,string>> Invoke(int n, FSharpList<Tuple<string,ObjectType,string>> acc) {
        while (true) {
          if (n > 0) {
          } else {
            break;
          }
          // Column 1 holds the type text and column 0 the name, the same layout the other builders
          // read.
          var e = (((this.rows[n - 1][1])).ToString().Trim());
          var v = MetadataFinder.String2ObjectType(e);
          var x = n - 1;
          acc = FSharpList<Tuple<string,ObjectType,string>>.Cons(new Tuple<string,ObjectType,string>(((this.rows[n - 1][0])).ToString().Trim(), v, this.@this._connection.Database), acc);
          n = x;
        }
        return acc;
      }
    }
  }
}
