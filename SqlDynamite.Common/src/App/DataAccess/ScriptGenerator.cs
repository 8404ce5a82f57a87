/*
 * Turns database metadata into fragments of SQL text. One function object renders a
 * column-metadata DataRow as a column definition. Two list builders fold a DataTable's rows into
 * an immutable F# string list, and two more map a list of ObjectType values to type-code
 * fragments. The list builders each take a count n and an accumulator, visit indexes n-1 down to 0
 * and cons onto the front, so the result keeps the source order. Small predicate objects each test
 * an ObjectType against one case, and the only state is the fields each constructor stores.
 */
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace App.DataAccess
{
  /// <summary>
  /// Holds no state of its own; each nested class is an F# function value that callers invoke
  /// directly or pass to list functions.
  /// </summary>
  [CompilerGenerated]
  internal static class ScriptGenerator
  {
    /// <summary>
    /// Formats one column row, reading the column_name, ss_type_name, width, scale, nulls,
    /// column_type and default columns.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class ColumnDefinitionFormatter : FSharpFunc<DataRow, string>
    {
      /// <summary>
      /// For example, a row with Price, decimal, width 10, scale 2, nulls N and a DBNull default
      /// yields "\n\tPrice decimal (10, 2) NOT NULL ,".
      /// </summary>
      public override string Invoke(DataRow record)
      {
        // The leading newline and tab put each joined definition on its own indented line, and the
        // type name is emitted here as stored.
        string columnName = "\n\t" + record["column_name"].ToString() + " " + record["ss_type_name"].ToString() + " ";
        string typeName = record["ss_type_name"].ToString();
        string width = record["width"].ToString().Trim();
        string size;
        // Matching is done on the lowercased name, so "NVARCHAR" and "nvarchar" both get a size,
        // while the emitted name keeps its original case.
        switch (typeName.ToLower())
        {
          case "char":
          case "varchar":
          case "nchar":
          case "nvarchar":
            // A width of "-1" or "0" becomes max, so width -1 gives "(max) " and width 50 gives
            // "(50) ".
            size = "(" + ((!string.Equals(width, "-1") ? !string.Equals(width, "0") : false) ? width : "max") + ") ";
            break;
          case "decimal":
          case "numeric":
            // Width serves as precision and scale follows it, so width 18 and scale 4 give "(18,
            // 4) ".
            size = "(" + record["width"].ToString().Trim() + ", " + record["scale"].ToString().Trim() + ") ";
            break;
          default:
            // Every other type, int for example, gets no size suffix.
            size = "";
            break;
        }
        string nulls = record["nulls"].ToString().Trim();
        // Only an exact, case-sensitive "Y" after trimming makes the column nullable; an empty or
        // any other value gives NOT NULL.
        string nullability = string.Equals(nulls, "Y") ? "NULL " : "NOT NULL ";
        string columnType = record["column_type"].ToString().Trim();
        object defaultValue = record["default"];
        string defaultClause;
        // A DBNull default adds nothing. When column_type is "C" the default column holds an
        // expression and is emitted as "COMPUTE (expr)" with no trailing space. Otherwise it
        // becomes "DEFAULT value ".
        if (defaultValue is DBNull)
          defaultClause = "";
        else
          defaultClause = !string.Equals(columnType, "C") ? string.Format("DEFAULT {0} ", defaultValue.ToString().Trim()) : string.Format("COMPUTE ({0})", defaultValue.ToString().Trim());
        // Every definition ends with a comma, including the last one of a list, so whoever
        // assembles the list has to handle that final comma.
        return string.Join("", ListModule.OfArray<string>(new string[5]
        {
          columnName,
          size,
          nullability,
          defaultClause,
          ","
        }));
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal ColumnDefinitionFormatter()
      {
      }
    }

    /// <summary>
    /// Applies the definition function to rows 0 through n-1 of the table and returns the strings
    /// in row order.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class DefinitionListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable fields;
      public FSharpFunc<DataRow, string> definition;

      /// <summary>
      /// For n = 3 and an empty acc the loop builds [def(row0); def(row1); def(row2)]. With n ≤ 0
      /// it returns acc unchanged, and n larger than Rows.Count fails on the row index.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (true)
        {
          if (n > 0)
          {
            // Consing from the highest index downward leaves row 0 at the head, so no reversal is
            // needed.
            acc = FSharpList<string>.Cons(this.definition.Invoke(this.fields.Rows[n - 1]), acc);
            n--;
          }
          else
            break;
        }
        return acc;
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal DefinitionListBuilder(DataTable fields, FSharpFunc<DataRow, string> definition)
      {
        this.fields = fields;
        this.definition = definition;
      }
    }

    /// <summary>
    /// Collects the first-column value of rows 0 through n-1 as strings, keeping table order.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class ColumnNameCollector : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable Table;

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (true)
        {
          if (n > 0)
          {
            // Only column 0 is read; a DBNull value there becomes an empty string through
            // ToString.
            acc = FSharpList<string>.Cons(this.Table.Rows[n - 1][0].ToString(), acc);
            n--;
          }
          else
            break;
        }
        return acc;
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal ColumnNameCollector(DataTable lst)
      {
        this.Table = lst;
      }
    }

    /// <summary>
    /// Returns true only for ObjectType.JOB, using F# generic equality.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsJobType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.JOB, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsJobType()
      {
      }
    }

    /// <summary>
    /// Returns true only for ObjectType.COMPUTED_COLUMN.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsComputedColumnType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.COMPUTED_COLUMN, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsComputedColumnType()
      {
      }
    }

    /// <summary>
    /// Maps the first n types in the list to fragments with a leading comma; PROCEDURE, TRIGGER,
    /// VIEW and FUNCTION get codes and every other type is dropped.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class TypeCodeListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public FSharpList<ObjectType> types;

      /// <summary>
      /// For types [VIEW; TABLE; PROCEDURE] and n = 3 the result is [",'V'"; ",'P'"], with TABLE
      /// skipped and the order kept.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (true)
        {
          if (n > 0)
          {
            // types[n-1] indexes an F# linked list, which walks from the head, so each lookup
            // costs time in proportion to its position.
            if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.PROCEDURE))
            {
              acc = FSharpList<string>.Cons(",'P'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.TRIGGER))
            {
              acc = FSharpList<string>.Cons(",'TR'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.VIEW))
            {
              acc = FSharpList<string>.Cons(",'V'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.FUNCTION))
            {
              acc = FSharpList<string>.Cons(",'F'", acc);
              n--;
            }
            else
            {
              // An unmatched type still decrements n, which ends the loop without adding a
              // fragment.
              n--;
            }
          }
          else
            break;
        }
        return acc;
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal TypeCodeListBuilder(FSharpList<ObjectType> types)
      {
        this.types = types;
      }
    }

    /// <summary>
    /// Returns true only for ObjectType.PRIMARY_KEY.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsPrimaryKeyType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsPrimaryKeyType()
      {
      }
    }

    /// <summary>
    /// Returns true only for ObjectType.FOREIGN_KEY.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsForeignKeyType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsForeignKeyType()
      {
      }
    }

    /// <summary>
    /// Returns true only for ObjectType.INDEX.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsIndexType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsIndexType()
      {
      }
    }

    /// <summary>
    /// Returns true only for ObjectType.SEQUENCE.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsSequenceType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsSequenceType()
      {
      }
    }

    /// <summary>
    /// Returns true only for ObjectType.TYPE.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsUserType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.TYPE, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsUserType()
      {
      }
    }

    /// <summary>
    /// Performs the same test as IsJobType and returns true only for ObjectType.JOB.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsJobObject : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.JOB, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsJobObject()
      {
      }
    }

    /// <summary>
    /// Maps the first n types to " or type = ..." fragments in list order; each fragment starts
    /// with or, so it only reads as valid SQL after a preceding condition.
    /// </summary>
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class TypeConditionBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public FSharpList<ObjectType> types;

      /// <summary>
      /// For [TABLE; INDEX] and n = 2 the result is [" or type = 'S' or type = 'U'"; " or type =
      /// 'UQ'"]. Any type without a case, such as JOB, is skipped.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (true)
        {
          if (n > 0)
          {
            if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.PROCEDURE))
            {
              acc = FSharpList<string>.Cons(" or type = 'P'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.TRIGGER))
            {
              acc = FSharpList<string>.Cons(" or type = 'TR'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.VIEW))
            {
              acc = FSharpList<string>.Cons(" or type = 'V'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.FUNCTION))
            {
              acc = FSharpList<string>.Cons(" or type = 'F'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.TABLE))
            {
              // TABLE is the one case that adds two alternatives in a single fragment.
              acc = FSharpList<string>.Cons(" or type = 'S' or type = 'U'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.FOREIGN_KEY))
            {
              acc = FSharpList<string>.Cons(" or type = 'RI'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.PRIMARY_KEY))
            {
              acc = FSharpList<string>.Cons(" or type = 'PK'", acc);
              n--;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.INDEX))
            {
              // INDEX maps to 'UQ' here, while TypeCodeListBuilder gives INDEX no code at all.
              acc = FSharpList<string>.Cons(" or type = 'UQ'", acc);
              n--;
            }
            else
            {
              n--;
            }
          }
          else
            break;
        }
        return acc;
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal TypeConditionBuilder(FSharpList<ObjectType> types)
      {
        this.types = types;
      }
    }
  }
}
