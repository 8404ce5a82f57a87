/*
 * Builds immutable F# lists from ADO.NET result rows for metadata lookups. Each class is a
 * two-argument closure that takes a row count n and an accumulator. It walks rows from index n-1
 * down to 0 and prepends one value per row, so the result keeps row order, followed by whatever
 * the accumulator already held. The tuple builders pair the trimmed name from column 0 with the
 * object type parsed from column 1 and the database name of the finder's connection.
 */
namespace App.DataAccess {

  using Microsoft.FSharp.Core;
  using Microsoft.FSharp.Collections;
  using System;
  using System.Data;
  using SqlDynamite.Common;

  internal static class MetadataListBuilders {
    [System.Serializable]
    internal sealed class SchemaRowValueListBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<string>,FSharpList<string>> {
      public DataTable schema;
      [System.Diagnostics.DebuggerNonUserCodeAttribute()]
      internal SchemaRowValueListBuilder(DataTable schema) {
        this.schema = schema;
      }
      /// <summary>
      /// Example: with rows A, B and C, n = 3 and an empty list, acc goes [C], then [B; C], then
      /// [A; B; C].
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc) {
        while (true) {
          // An n of zero or less returns acc unchanged.
          if (n <= 0) {
            break;
          }
          // Only column 0 is read, and unlike the tuple builders it is not trimmed.
          var value = this.schema.Rows[n - 1][0].ToString();
          acc = FSharpList<string>.Cons(value, acc);
          n--;
        }
        return acc;
      }
    }
    [System.Serializable]
    internal sealed class NameSearchListBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<Tuple<string,ObjectType,string>>,FSharpList<Tuple<string,ObjectType,string>>> {
      /// <summary>
      /// With no constructor, the creator assigns both fields directly, and they must be set before
      /// Invoke runs.
      /// </summary>
      public MetadataFinder @this;
      public DataRowCollection list;
      public override FSharpList<Tuple<string,ObjectType,string>> Invoke(int n, FSharpList<Tuple<string,ObjectType,string>> acc) {
        while (true) {
          if (n <= 0) {
            break;
          }
          var row = list[n - 1];
          // The database name is read again for every row, so it reflects the connection's current
          // database at the time of the call.
          var found = new Tuple<string,ObjectType,string>(row[0].ToString().Trim(), MetadataFinder.String2ObjectType(row[1].ToString().Trim()), this.@this._connection.Database);
          acc = FSharpList<Tuple<string,ObjectType,string>>.Cons(found, acc);
          n--;
        }
        return acc;
      }
    }
    [System.Serializable]
    internal sealed class BodySearchListBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<Tuple<string,ObjectType,string>>,FSharpList<Tuple<string,ObjectType,string>>> {
      public MetadataFinder @this;
      public DataRowCollection list;
      public override FSharpList<Tuple<string,ObjectType,string>> Invoke(int n, FSharpList<Tuple<string,ObjectType,string>> acc) {
        while (true) {
          if (n <= 0) {
            break;
          }
          var row = list[n - 1];
          // Maps each row exactly as the name search builder does.
          var found = new Tuple<string,ObjectType,string>(row[0].ToString().Trim(), MetadataFinder.String2ObjectType(row[1].ToString().Trim()), this.@this._connection.Database);
          acc = FSharpList<Tuple<string,ObjectType,string>>.Cons(found, acc);
          n--;
        }
        return acc;
      }
    }
    [System.Serializable]
    internal sealed class ColumnSearchListBuilder : OptimizedClosures.FSharpFunc<int,FSharpList<Tuple<string,ObjectType,string>>,FSharpList<Tuple<string,ObjectType,string>>> {
      public MetadataFinder @this;
      public DataRowCollection rows;
      public override FSharpList<Tuple<string,ObjectType,string>> Invoke(int n, FSharpList<Tuple<string,ObjectType,string>> acc) {
        while (true) {
          if (n <= 0) {
            break;
          }
          // Column 1 holds the type text, which is trimmed before being parsed into an ObjectType.
          var typeName = this.rows[n - 1][1].ToString().Trim();
          var objectType = MetadataFinder.String2ObjectType(typeName);
          acc = FSharpList<Tuple<string,ObjectType,string>>.Cons(new Tuple<string,ObjectType,string>(this.rows[n - 1][0].ToString().Trim(), objectType, this.@this._connection.Database), acc);
          n--;
        }
        return acc;
      }
    }
  }
}
