using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;
using System;
using System.Data;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace App.DataAccess
{
  [CompilerGenerated]
  internal static class ScriptGenerator
  {
    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class ColumnDefinitionFormatter : FSharpFunc<DataRow, string>
    {
      public override string Invoke(DataRow record)
      {
        // Each definition starts with a newline and a tab so joined definitions land one per line.
        // The type name is written as stored, while the size check below compares it in lower
        // case.
        string columnName = "\n\t" + record["column_name"].ToString() + " " + record["ss_type_name"].ToString() + " ";
        string str1 = record["ss_type_name"].ToString();
        string str2 = record["width"].ToString().Trim();
        string scale;
        switch (str1.ToLower())
        {
          case "char":
          case "varchar":
          case "nchar":
          case "nvarchar":
            // Widths "-1" and "0" both become "max", so "nvarchar" with width "-1" gives "(max) "
            // and width "50" gives "(50) ". The comparison is on the trimmed text, so " -1" also
            // maps to "max".
            scale = "(" + ((!string.Equals(str2, "-1") ? !string.Equals(str2, "0") : false) ? str2 : "max") + ") ";
            break;
          case "decimal":
          case "numeric":
            // Precision and scale are each read fresh from the row and trimmed, so width "10" and
            // scale "2" give "(10, 2) ".
            scale = "(" + record["width"].ToString().Trim() + ", " + record["scale"].ToString().Trim() + ") ";
            break;
          default:
            scale = "";
            break;
        }
        string str3 = record["nulls"].ToString().Trim();
        // Only an exact "Y" after trimming yields NULL. Any other value, including an empty string
        // or a lower-case "y", yields NOT NULL.
        string str4 = string.Equals(str3, "Y") ? "NULL " : "NOT NULL ";
        string str5 = record["column_type"].ToString().Trim();
        object obj = record["default"];
        string str6;
        if (obj is DBNull)
          str6 = "";
        else
          str6 = !string.Equals(str5, "C") ? string.Format("DEFAULT {0} ", (object) obj.ToString().Trim()) : string.Format("COMPUTE ({0})", (object) obj.ToString().Trim());
        // Every definition ends with a comma, including the last one. A caller joining these for a
        // CREATE TABLE body has to deal with the final comma itself.
        return string.Join("", (System.Collections.Generic.IEnumerable<string>) ListModule.OfArray<string>(new string[5]
        {
          columnName,
          scale,
          str4,
          str6,
          ","
        }));
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal ColumnDefinitionFormatter()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class DefinitionListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable fields;
      public FSharpFunc<DataRow, string> definition;

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (true)
        {
          // Walks from the last row to the first and prepends each result, so the finished list is
          // in ascending row order. If n is 0 or less, acc comes back unchanged.
          if (n > 0)
          {
            int num = n - 1;
            acc = FSharpList<string>.Cons(this.definition.Invoke(this.fields.Rows[n - 1]), acc);
            n = num;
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
            int num = n - 1;
            acc = FSharpList<string>.Cons(this.Table.Rows[n - 1][0].ToString(), acc);
            n = num;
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

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsJobType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.JOB, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsJobType()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsComputedColumnType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.COMPUTED_COLUMN, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsComputedColumnType()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class TypeCodeListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public FSharpList<ObjectType> types;

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (true)
        {
          if (n > 0)
          {
            // types[n - 1] is indexed on an F# list, so each lookup walks the list and the whole
            // build is quadratic in the list length. This is fine for the few object types
            // involved.
            if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.PROCEDURE))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(",'P'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.TRIGGER))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(",'TR'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.VIEW))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(",'V'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.FUNCTION))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(",'F'", acc);
              n = num;
            }
            else
            {
              int num = n - 1;
              acc = acc;
              n = num;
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

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsPrimaryKeyType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsPrimaryKeyType()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsForeignKeyType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsForeignKeyType()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsIndexType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsIndexType()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsSequenceType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsSequenceType()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsUserType : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.TYPE, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsUserType()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class IsJobObject : FSharpFunc<ObjectType, bool>
    {
      public override bool Invoke(ObjectType x)
      {
        return x.Equals((object) ObjectType.JOB, LanguagePrimitives.GenericEqualityComparer);
      }

      [CompilerGenerated]
      [DebuggerNonUserCode]
      internal IsJobObject()
      {
      }
    }

    [Serializable]
    [DebuggerNonUserCode]
    internal sealed class TypeConditionBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public FSharpList<ObjectType> types;

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (true)
        {
          if (n > 0)
          {
            if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.PROCEDURE))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(" or type = 'P'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.TRIGGER))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(" or type = 'TR'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.VIEW))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(" or type = 'V'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.FUNCTION))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(" or type = 'F'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.TABLE))
            {
              int num = n - 1;
              // A table matches both system ('S') and user ('U') tables in one fragment.
              acc = FSharpList<string>.Cons(" or type = 'S' or type = 'U'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.FOREIGN_KEY))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(" or type = 'RI'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.PRIMARY_KEY))
            {
              int num = n - 1;
              acc = FSharpList<string>.Cons(" or type = 'PK'", acc);
              n = num;
            }
            else if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<ObjectType>(this.types[n - 1], ObjectType.INDEX))
            {
              int num = n - 1;
              // INDEX is filtered by 'UQ', so only unique-constraint entries are selected by this
              // condition.
              acc = FSharpList<string>.Cons(" or type = 'UQ'", acc);
              n = num;
            }
            else
            {
              int num = n - 1;
              acc = acc;
              n = num;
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
