/*
 * Turns rows of catalog data into SQL Server script text: column definitions, table constraints,
 * index statements, object-type filters, job steps, procedure parameters, and message-type and
 * contract lists. Each class is an F# function object. The list builders take a start index n and
 * an accumulator; they walk from row n down to row 1 and cons each fragment onto the accumulator,
 * so the finished list is in ascending row order and joins directly into script text. Most
 * builders put a comma after every item except the last one, judged against the table's row count
 * or a stored count. The per-row formatters are handed to the list builders as their row function.
 */
using System;
using System.Data;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using ObjectType = SqlDynamite.Common.ObjectType;

namespace DatabaseScripting
{
  /// <summary>
  /// Holds only nested function classes; it has no state of its own.
  /// </summary>
  internal static class ScriptHelpers
  {
    /// <summary>
    /// Formats one column of a CREATE TABLE body, covering type size, collation, identity,
    /// nullability and computed columns.
    /// </summary>
    [Serializable]
    internal sealed class ColumnDefinition : FSharpFunc<DataRow, string>
    {
      [DebuggerNonUserCode]
      internal ColumnDefinition()
      {
      }

      /// <summary>
      /// Expects bool values in col_identity and col_null and a boxed int in col_iscomputed;
      /// unboxing DBNull or another numeric type throws InvalidCastException.
      /// </summary>
      public override string Invoke(DataRow record)
      {
        // Always ends with a space, so the size, collation and identity parts can follow without
        // their own leading space.
        string colname = "\n\t" + record["col_name"].ToString() + " " + record["col_typename"].ToString() + " ";
        string coltype = record["col_typename"].ToString();
        string length = record["col_len"].ToString().Trim();
        string typeSize;
        switch (coltype.ToLower())
        {
          case "char":
          case "varchar":
          case "nchar":
          case "nvarchar":
          case "binary":
          case "varbinary":
            // A length of "-1" or "0" becomes max. For example, nvarchar with col_len "-1" gives
            // "(max) ", and col_len "50" gives "(50) ".
            typeSize = "(" + (!string.Equals(length, "-1") && !string.Equals(length, "0") ? length : "max") + ") ";
            break;
          case "decimal":
          case "numeric":
            // col_prec 18 and col_scale 2 give "(18, 2) ". Other types get no size text.
            typeSize = "(" + record["col_prec"].ToString().Trim() + ", " + record["col_scale"].ToString().Trim() + ") ";
            break;
          default:
            typeSize = "";
            break;
        }

        // Only a string value adds a COLLATE clause; DBNull or any other type leaves it out.
        string collation = record["collation"] is string ? "COLLATE " + record["collation"].ToString() + " " : "";
        // With seed 1 and increment 1 this gives "IDENTITY(1, 1) ", so an int identity column
        // reads "\n\tId int IDENTITY(1, 1) NOT NULL".
        string identity = (bool)record["col_identity"]
          ? "IDENTITY(" + record["col_seed"].ToString() + ", " + record["col_increment"].ToString() + ") "
          : "";
        string nullability = (bool)record["col_null"] ? "NULL" : "NOT NULL";

        int isComputed = (int)record["col_iscomputed"];
        // text1 holds the computed expression and is trimmed. Only the value 1 counts as computed.
        string computedColText = isComputed == 1 ? "AS " + record["text1"].ToString().Trim() : "";

        // colname holds the type name, so a computed column starts again from its name alone.
        return isComputed == 1 ? "\n\t" + record["col_name"].ToString() + " " + computedColText : colname + typeSize + collation + identity + nullability;
      }
    }

    /// <summary>
    /// Builds the bracketed key column list from the row fields cKeyCol1 through cKeyColN.
    /// </summary>
    [Serializable]
    internal sealed class KeyColumnList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataRow record;
      public int count;

      [DebuggerNonUserCode]
      internal KeyColumnList(DataRow record, int count)
      {
        this.record = record;
        this.count = count;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        // Walks down from n and conses, so cKeyCol1 ends up first in the list.
        while (n > 0)
        {
          // The comma goes on every column whose index is below count. With count 2 this gives
          // "\n\t\t[A]," and then "\n\t\t[B]".
          string column = "\n\t\t[" + record["cKeyCol" + n.ToString()].ToString() + "]" + (n < count ? "," : "");
          acc = FSharpList<string>.Cons(column, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Same as the key list but reads cRefCol1 through cRefColN, the referenced columns of a
    /// foreign key.
    /// </summary>
    [Serializable]
    internal sealed class RefColumnList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataRow record;
      public int count;

      [DebuggerNonUserCode]
      internal RefColumnList(DataRow record, int count)
      {
        this.record = record;
        this.count = count;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        // The referenced column count is taken as cColCount, the same count the key columns use.
        while (n > 0)
        {
          string column = "\n\t\t[" + record["cRefCol" + n.ToString()].ToString() + "]" + (n < count ? "," : "");
          acc = FSharpList<string>.Cons(column, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Formats one table constraint: a primary or unique key when cGroupName is a string, a foreign
    /// key when cRefTable is a string.
    /// </summary>
    [Serializable]
    internal sealed class ConstraintDefinition : FSharpFunc<DataRow, string>
    {
      [DebuggerNonUserCode]
      internal ConstraintDefinition()
      {
      }

      public override string Invoke(DataRow record)
      {
        string header = "\n\t CONSTRAINT [" + record["cName"].ToString() + "] ";
        // The "is string" tests treat DBNull as absent and decide which clauses appear.
        bool hasGroup = record["cGroupName"] is string;
        bool hasRef = record["cRefTable"] is string;

        // A cType of "1" selects PRIMARY KEY CLUSTERED and any other value selects UNIQUE; the
        // choice is used only when a group name is present.
        string keyType = string.Equals(record["cType"].ToString(), "1") ? "PRIMARY KEY CLUSTERED\n\t" : "UNIQUE\n\t";
        string keyClause = hasGroup ? keyType : "";
        string foreignKey = hasRef ? "FOREIGN KEY\n\t" : "";

        // cColCount must be a boxed int. Both column lists are sized by it.
        int colCount = (int)record["cColCount"];
        KeyColumnList keyColumns = new KeyColumnList(record, colCount);
        RefColumnList refColumns = new RefColumnList(record, colCount);

        string onGroup = hasGroup ? "ON [" + record["cGroupName"].ToString() + "]" : "";
        // Drops the first seven characters and the last one from cRefTable. A value shorter than
        // eight characters makes Substring throw ArgumentOutOfRangeException.
        string refTable = hasRef
          ? record["cRefTable"].ToString().Substring(7, record["cRefTable"].ToString().Length - 8)
          : "";
        string references = hasRef ? "REFERENCES [" + refTable + "] \n\t(" : "";
        // The key column list is written for a key (cGroupName is a string) and for a foreign key
        // (cRefTable is a string), whose group name is DBNull.
        string keyList = hasGroup || hasRef
          ? "(" + string.Join("", keyColumns.Invoke(colCount, FSharpList<string>.Empty)) + "\n\t)"
          : "";
        string refList = hasRef ? string.Join("", refColumns.Invoke(colCount, FSharpList<string>.Empty)) : "";

        // For a key this gives "\n\t CONSTRAINT [PK] PRIMARY KEY
        // CLUSTERED\n\t(\n\t\t[Id]\n\t)\n\tON [FG1]". For a foreign key, REFERENCES and the
        // referenced columns follow the key list instead.
        string definition = string.Concat(new string[] { header, keyClause, foreignKey, keyList, "\n\t", onGroup, references, refList });
        // The closing parenthesis of the referenced column list is added only when a REFERENCES
        // clause was written.
        return definition + (!string.Equals(references, "") ? "\n\t)" : "");
      }
    }

    /// <summary>
    /// Reads by position: column 0 is the constraint name and column 1 is the check expression,
    /// which is added exactly as stored.
    /// </summary>
    [Serializable]
    internal sealed class CheckConstraintDefinition : FSharpFunc<DataRow, string>
    {
      [DebuggerNonUserCode]
      internal CheckConstraintDefinition()
      {
      }

      public override string Invoke(DataRow record)
      {
        return "\n\tCONSTRAINT [" + record[0].ToString() + "] CHECK " + record[1].ToString();
      }
    }

    /// <summary>
    /// Applies rowdef to each row of fields from row n down to row 1, typically with
    /// ColumnDefinition as the formatter.
    /// </summary>
    [Serializable]
    internal sealed class ColumnDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable fields;
      public FSharpFunc<DataRow, string> rowdef;

      [DebuggerNonUserCode]
      internal ColumnDefinitionList(DataTable fields, FSharpFunc<DataRow, string> rowdef)
      {
        this.fields = fields;
        this.rowdef = rowdef;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // The comma test uses fields.Rows.Count, so only the table's last row goes without a
          // comma, whatever n the caller starts from.
          string definition = rowdef.Invoke(fields.Rows[n - 1]) + (n < fields.Rows.Count ? "," : "");
          acc = FSharpList<string>.Cons(definition, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Formats the key constraints of a table whose check constraints come after them in the same
    /// body.
    /// </summary>
    [Serializable]
    internal sealed class KeyDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable keys;
      public DataTable checks;
      public FSharpFunc<DataRow, string> keydef;

      [DebuggerNonUserCode]
      internal KeyDefinitionList(DataTable keys, DataTable checks, FSharpFunc<DataRow, string> keydef)
      {
        this.keys = keys;
        this.checks = checks;
        this.keydef = keydef;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // The last key also takes a comma when any check rows exist. With 2 keys and 0 checks
          // only the first key gets a comma; with 2 keys and 1 check both do.
          bool needsComma = n < keys.Rows.Count || checks.Rows.Count != 0;
          string definition = keydef.Invoke(keys.Rows[n - 1]) + (needsComma ? "," : "");
          acc = FSharpList<string>.Cons(definition, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// The comma follows every check constraint except the last row of checks, which closes the
    /// constraint part of the body.
    /// </summary>
    [Serializable]
    internal sealed class CheckDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable checks;
      public FSharpFunc<DataRow, string> checkdef;

      [DebuggerNonUserCode]
      internal CheckDefinitionList(DataTable checks, FSharpFunc<DataRow, string> checkdef)
      {
        this.checks = checks;
        this.checkdef = checkdef;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string definition = checkdef.Invoke(checks.Rows[n - 1]) + (n < checks.Rows.Count ? "," : "");
          acc = FSharpList<string>.Cons(definition, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// A column formatter without collation or computed-column handling; only "-1" becomes max
    /// here, so a length of "0" is kept as "(0) ".
    /// </summary>
    [Serializable]
    internal sealed class IdentityColumnDefinition : FSharpFunc<DataRow, string>
    {
      [DebuggerNonUserCode]
      internal IdentityColumnDefinition()
      {
      }

      public override string Invoke(DataRow record)
      {
        string colname = "\n\t" + record["col_name"].ToString() + " " + record["col_typename"].ToString() + " ";
        string coltype = record["col_typename"].ToString();
        string length = record["col_len"].ToString().Trim();
        string typeSize;
        switch (coltype.ToLower())
        {
          case "char":
          case "varchar":
          case "nchar":
          case "nvarchar":
          case "binary":
          case "varbinary":
            typeSize = "(" + (!string.Equals(length, "-1") ? length : "max") + ") ";
            break;
          case "decimal":
          case "numeric":
            typeSize = "(" + record["col_prec"].ToString().Trim() + ", " + record["col_scale"].ToString().Trim() + ") ";
            break;
          default:
            typeSize = "";
            break;
        }

        // The leading space, added to typeSize's trailing space, puts two spaces before IDENTITY.
        string identity = (bool)record["col_identity"]
          ? " IDENTITY(" + record["col_seed"].ToString() + ", " + record["col_increment"].ToString() + ") "
          : "";
        string nullability = (bool)record["col_null"] ? "NULL" : "NOT NULL";

        return colname + typeSize.Replace("-1", "max") + identity + nullability;
      }
    }

    /// <summary>
    /// Same walk and comma rule as ColumnDefinitionList, over a table passed with its own
    /// formatter.
    /// </summary>
    [Serializable]
    internal sealed class FieldDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable fields;
      public FSharpFunc<DataRow, string> rowdef;

      [DebuggerNonUserCode]
      internal FieldDefinitionList(DataTable fields, FSharpFunc<DataRow, string> rowdef)
      {
        this.fields = fields;
        this.rowdef = rowdef;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string definition = rowdef.Invoke(fields.Rows[n - 1]) + (n < fields.Rows.Count ? "," : "");
          acc = FSharpList<string>.Cons(definition, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Collects the names of primary key columns, unbracketed and joined by bare commas.
    /// </summary>
    [Serializable]
    internal sealed class PrimaryKeyColumnList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable fields;

      [DebuggerNonUserCode]
      internal PrimaryKeyColumnList(DataTable fields)
      {
        this.fields = fields;
      }

      /// <summary>
      /// Each row's InPrimaryKey must hold a bool.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // Only rows flagged InPrimaryKey are listed. Walking from the back, a key column takes a
          // comma when a later key column is already in the list, so the list starts empty.
          if ((bool)fields.Rows[n - 1]["InPrimaryKey"])
          {
            // Rows A (key), B (not key) and C (key) yield "A," and "C", so the joined text is
            // "A,C".
            string name = fields.Rows[n - 1]["col_name"].ToString() + (acc.IsEmpty ? "" : ",");
            acc = FSharpList<string>.Cons(name, acc);
          }
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Writes name, type, size and nullability only, with no identity, collation or computed text.
    /// </summary>
    [Serializable]
    internal sealed class SimpleColumnDefinition : FSharpFunc<DataRow, string>
    {
      [DebuggerNonUserCode]
      internal SimpleColumnDefinition()
      {
      }

      public override string Invoke(DataRow record)
      {
        string colname = "\n\t" + record["col_name"].ToString() + " " + record["col_typename"].ToString() + " ";
        string coltype = record["col_typename"].ToString();
        string length = record["col_len"].ToString().Trim();
        string typeSize;
        switch (coltype.ToLower())
        {
          case "char":
          case "varchar":
          case "nchar":
          case "nvarchar":
          case "binary":
          case "varbinary":
            // As in IdentityColumnDefinition, only "-1" maps to max.
            typeSize = "(" + (!string.Equals(length, "-1") ? length : "max") + ") ";
            break;
          case "decimal":
          case "numeric":
            typeSize = "(" + record["col_prec"].ToString().Trim() + ", " + record["col_scale"].ToString().Trim() + ") ";
            break;
          default:
            typeSize = "";
            break;
        }

        string nullability = (bool)record["col_null"] ? "NULL" : "NOT NULL";

        return colname + typeSize.Replace("-1", "max") + nullability;
      }
    }

    /// <summary>
    /// Same walk and comma rule as the other row lists; it pairs a table with a formatter such as
    /// SimpleColumnDefinition.
    /// </summary>
    [Serializable]
    internal sealed class RowDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable fields;
      public FSharpFunc<DataRow, string> rowdef;

      [DebuggerNonUserCode]
      internal RowDefinitionList(DataTable fields, FSharpFunc<DataRow, string> rowdef)
      {
        this.fields = fields;
        this.rowdef = rowdef;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string definition = rowdef.Invoke(fields.Rows[n - 1]) + (n < fields.Rows.Count ? "," : "");
          acc = FSharpList<string>.Cons(definition, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Predicate that is true only for ObjectType.JOB, compared with F# generic equality.
    /// </summary>
    [Serializable]
    internal sealed class IsJobType : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsJobType()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.JOB, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Predicate that is true only for ObjectType.REPORT.
    /// </summary>
    [Serializable]
    internal sealed class IsReportType : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsReportType()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.REPORT, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Predicate that is true only for ObjectType.COMPUTED_COLUMN.
    /// </summary>
    [Serializable]
    internal sealed class IsComputedColumnType : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsComputedColumnType()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.COMPUTED_COLUMN, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Maps object types to quoted type codes for an IN list. Each fragment starts with a comma, so
    /// VIEW followed by TRIGGER joins to ",'V','TR','TA'".
    /// </summary>
    [Serializable]
    internal sealed class TypeFilterCodes : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public FSharpList<ObjectType> types;

      [DebuggerNonUserCode]
      internal TypeFilterCodes(FSharpList<ObjectType> types)
      {
        this.types = types;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // Indexing an F# list walks from the head, so each lookup costs time in proportion to
          // its position.
          ObjectType type = types[n - 1];
          if (type.Equals(ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(",'P','X','PC'", acc);
          else if (type.Equals(ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(",'TR','TA'", acc);
          else if (type.Equals(ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(",'V'", acc);
          else if (type.Equals(ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(",'AF','FS','FT','FN','TF','IF'", acc);
          // Types other than the four tested here add nothing to the list.
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Predicate that is true only for ObjectType.INDEX.
    /// </summary>
    [Serializable]
    internal sealed class IsIndexType : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsIndexType()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Predicate that is true only for ObjectType.TYPE.
    /// </summary>
    [Serializable]
    internal sealed class IsTypeObjectType : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsTypeObjectType()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.TYPE, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// True only for ObjectType.JOB, the same test that IsJobType makes.
    /// </summary>
    [Serializable]
    internal sealed class IsJobTypeFilter : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsJobTypeFilter()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.JOB, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Predicate that is true only for ObjectType.SERVICE_QUEUE.
    /// </summary>
    [Serializable]
    internal sealed class IsServiceQueueType : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsServiceQueueType()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.SERVICE_QUEUE, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// True only for ObjectType.REPORT, the same test that IsReportType makes.
    /// </summary>
    [Serializable]
    internal sealed class IsReportTypeFilter : FSharpFunc<ObjectType, bool>
    {
      [DebuggerNonUserCode]
      internal IsReportTypeFilter()
      {
      }

      public override bool Invoke(ObjectType x)
      {
        return x.Equals(ObjectType.REPORT, LanguagePrimitives.GenericEqualityComparer);
      }
    }

    /// <summary>
    /// Maps object types to OR conditions on a type column. Each fragment begins with " or ", so
    /// the joined text must follow an existing condition.
    /// </summary>
    [Serializable]
    internal sealed class ObjectTypeFilterClause : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public FSharpList<ObjectType> types;

      [DebuggerNonUserCode]
      internal ObjectTypeFilterClause(FSharpList<ObjectType> types)
      {
        this.types = types;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // PROCEDURE adds " or type = 'P' or type = 'X' or type = 'PC'". INDEX adds only 'UQ',
          // and FOREIGN_KEY adds both 'FK' and 'F'.
          ObjectType type = types[n - 1];
          if (type.Equals(ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'P' or type = 'X' or type = 'PC'", acc);
          else if (type.Equals(ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'TR' or type = 'TA'", acc);
          else if (type.Equals(ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'V'", acc);
          else if (type.Equals(ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'AF' or type = 'FS' or type = 'FT' or type = 'FN' or type = 'TF' or type = 'IF'", acc);
          else if (type.Equals(ObjectType.TABLE, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'U'", acc);
          else if (type.Equals(ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'FK' or type = 'F'", acc);
          else if (type.Equals(ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'PK'", acc);
          else if (type.Equals(ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'UQ'", acc);
          else if (type.Equals(ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'SO'", acc);
          else if (type.Equals(ObjectType.SYNONYM, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'SN'", acc);
          else if (type.Equals(ObjectType.SERVICE_QUEUE, LanguagePrimitives.GenericEqualityComparer))
            acc = FSharpList<string>.Cons(" or type = 'SQ'", acc);
          // Types with no branch, such as JOB or REPORT, add no condition.
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Reads numbered fields of one row whose names are colkind followed by 1 through n, without
    /// brackets.
    /// </summary>
    [Serializable]
    internal sealed class NumberedColumnList : OptimizedClosures.FSharpFunc<string, int, FSharpList<string>, FSharpList<string>>
    {
      public DataRow row;
      public int count;

      [DebuggerNonUserCode]
      internal NumberedColumnList(DataRow row, int count)
      {
        this.row = row;
        this.count = count;
      }

      public override FSharpList<string> Invoke(string colkind, int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // With colkind "cKeyCol" and count 3 this yields the values of cKeyCol1, cKeyCol2 and
          // cKeyCol3; the first two carry trailing commas.
          string value = row[colkind + n.ToString()].ToString() + (n < count ? "," : "");
          acc = FSharpList<string>.Cons(value, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Looks up the index_keys text of the index whose trimmed index_name equals name.
    /// </summary>
    [Serializable]
    internal sealed class IndexKeysLookup : FSharpFunc<int, string>
    {
      public string name;
      public DataRowCollection constraints;

      [DebuggerNonUserCode]
      internal IndexKeysLookup(string name, DataRowCollection constraints)
      {
        this.name = name;
        this.constraints = constraints;
      }

      public override string Invoke(int n)
      {
        // The search goes from row n-1 down to row 0, so with duplicate names the match at the
        // highest index wins. The name comparison is ordinal and case-sensitive.
        while (n > 0)
        {
          string indexName = constraints[n - 1]["index_name"].ToString().Trim();
          if (string.Equals(indexName, name))
            return constraints[n - 1]["index_keys"].ToString().Trim();
          n--;
        }
        // Returns null when there is no match or when n is zero or less.
        return null;
      }
    }

    /// <summary>
    /// Builds a CREATE INDEX statement for the named index from its description and key columns.
    /// </summary>
    [Serializable]
    internal sealed class CreateIndexScript : FSharpFunc<int, string>
    {
      public string schema;
      public string name;
      public string tableName;
      public DataRowCollection constraints;

      [DebuggerNonUserCode]
      internal CreateIndexScript(string schema, string name, string tableName, DataRowCollection constraints)
      {
        this.schema = schema;
        this.name = name;
        this.tableName = tableName;
        this.constraints = constraints;
      }

      public override string Invoke(int n)
      {
        while (n > 0)
        {
          string indexName = constraints[n - 1]["index_name"].ToString().Trim();
          // The description is cleaned for every row visited, including rows that do not match.
          // "clustered, unique located on PRIMARY" becomes "clustered unique".
          string description = constraints[n - 1]["index_description"].ToString()
            .Replace(",", "")
            .Replace("unique unique", "unique")
            .Replace("located on PRIMARY", "")
            .Trim();
          if (string.Equals(indexName, name))
          {
            // With schema dbo, table T and keys "Id" this gives "CREATE clustered unique INDEX IX
            // ON dbo.T (Id)". As in the lookup, the match at the highest index wins, and no match
            // returns null.
            return "CREATE " + description + " INDEX " + name + " ON " + schema + "." + tableName
              + " (" + constraints[n - 1]["index_keys"].ToString().Trim() + ")";
          }
          n--;
        }
        return null;
      }
    }

    /// <summary>
    /// Formats job steps, numbering each one by its 1-based row position rather than by any stored
    /// step id.
    /// </summary>
    [Serializable]
    internal sealed class JobStepList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataRowCollection rows;

      [DebuggerNonUserCode]
      internal JobStepList(DataRowCollection rows)
      {
        this.rows = rows;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string command = rows[n - 1]["command"].ToString();
          // Gives a header such as "STEP #2 - Load(TSQL):" with no space before the parenthesis.
          string header = "STEP #" + n.ToString() + " - " + rows[n - 1]["step_name"].ToString()
            + "(" + rows[n - 1]["subsystem"].ToString() + "):";
          // A blank line separates the header from the command, and the step ends with a newline;
          // the steps are not joined with separators.
          string step = header + Environment.NewLine + Environment.NewLine + command + Environment.NewLine;
          acc = FSharpList<string>.Cons(step, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Writes lines such as "1. name" from column 0 of each row, each ending with
    /// Environment.NewLine.
    /// </summary>
    [Serializable]
    internal sealed class NumberedNameList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataRowCollection rows;

      [DebuggerNonUserCode]
      internal NumberedNameList(DataRowCollection rows)
      {
        this.rows = rows;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string line = n.ToString() + ". " + rows[n - 1][0].ToString() + Environment.NewLine;
          acc = FSharpList<string>.Cons(line, acc);
          n--;
        }
        return acc;
      }
    }

    [Serializable]
    internal sealed class ProcedureParameterList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataRowCollection paramInfo;

      [DebuggerNonUserCode]
      internal ProcedureParameterList(DataRowCollection paramInfo)
      {
        this.paramInfo = paramInfo;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          DataRow parameter = paramInfo[n - 1];
          // is_readonly is optional; when the column is missing the text is empty, so READONLY is
          // never added.
          string readOnly = parameter.Table.Columns.Contains("is_readonly") ? parameter["is_readonly"].ToString() : "";
          string name = parameter["name"].ToString();
          string defaultValue = parameter["default_value"].ToString();
          string hasDefaultValue = parameter["has_default_value"].ToString();
          string dataType = parameter["DataType"].ToString();
          string length = parameter["Length"].ToString();
          string precision = parameter["precision"].ToString();
          string scale = parameter["scale"].ToString();

          string typeSize;
          // The type names are compared exactly and case-sensitively, so "DECIMAL" gets no size.
          if (string.Equals(dataType, "decimal") || string.Equals(dataType, "numeric"))
          {
            typeSize = "(" + precision + ", " + scale + ")";
          }
          else if (string.Equals(dataType, "char") || string.Equals(dataType, "nchar")
                   || string.Equals(dataType, "varchar") || string.Equals(dataType, "nvarchar")
                   || string.Equals(dataType, "binary") || string.Equals(dataType, "varbinary"))
          {
            // A Length of "-1" becomes max, so nvarchar with "-1" reads "nvarchar(max)".
            typeSize = "(" + (string.Equals(length, "-1") ? "max" : length) + ")";
          }
          else
          {
            typeSize = "";
          }

          // DEFAULT is added only when has_default_value prints as "1", and READONLY only when
          // is_readonly does. The default text is used as stored.
          string modifiers = (string.Equals(hasDefaultValue, "1") ? " DEFAULT " + defaultValue + " " : "")
            + (string.Equals(readOnly, "1") ? " READONLY " : "");
          // The comma is left off only for the row at paramInfo.Count, the last parameter.
          string declaration = name + " " + dataType + typeSize + modifiers
            + (n == paramInfo.Count ? "" : ",");
          acc = FSharpList<string>.Cons(declaration, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Builds "name SENT BY ..." entries for message types, without separators.
    /// </summary>
    [Serializable]
    internal sealed class MessageSentByList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataRowCollection rows;

      [DebuggerNonUserCode]
      internal MessageSentByList(DataRowCollection rows)
      {
        this.rows = rows;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string messageType = rows[n - 1]["message_type_name"].ToString().Trim();
          bool byInitiator = (bool)rows[n - 1]["is_sent_by_initiator"];
          bool byTarget = (bool)rows[n - 1]["is_sent_by_target"];
          // When both flags are set the result is ANY, and initiator alone gives INITIATOR. Any
          // other case gives TARGET, including when neither flag is set.
          string sentBy = byInitiator && byTarget ? "ANY" : (byInitiator ? "INITIATOR" : "TARGET");
          acc = FSharpList<string>.Cons(messageType + " SENT BY " + sentBy, acc);
          n--;
        }
        return acc;
      }
    }

    /// <summary>
    /// Collects trimmed contract_name values in row order, adding no separators.
    /// </summary>
    [Serializable]
    internal sealed class ContractNameList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataRowCollection rows;

      [DebuggerNonUserCode]
      internal ContractNameList(DataRowCollection rows)
      {
        this.rows = rows;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          acc = FSharpList<string>.Cons(rows[n - 1]["contract_name"].ToString().Trim(), acc);
          n--;
        }
        return acc;
      }
    }
  }
}
