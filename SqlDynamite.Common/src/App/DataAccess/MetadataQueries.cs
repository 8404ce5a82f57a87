/*
 * Turns rows and object-type lists read from rdb$ system tables into text: column-definition
 * fragments, plain name lists, and union-all SQL queries that search object source code or object
 * names. Each class is an F# function object, and the three list builders share one shape: given a
 * count n and an accumulator list, they walk from index n-1 down to 0 and cons each result onto
 * the front, so the returned list keeps the original row or type order. ColumnDefinitionList pairs
 * a DataTable with a per-row formatter such as ColumnDefinition. The two search builders double
 * single quotes in the search text, emit one select per recognised object type, and join the
 * selects with " union all ".
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;

namespace App.DataAccess
{
  /// <summary>
  /// Holds the closure classes; none keeps state beyond the fields set by its constructor.
  /// </summary>
  internal static class MetadataQueries
  {
    /// <summary>
    /// Formats one column-metadata row as a DDL fragment that starts with a newline and a tab and
    /// ends with a comma, e.g. "\n\tNAME VARCHAR (50) NULL,".
    /// </summary>
    [Serializable]
    internal sealed class ColumnDefinition : FSharpFunc<DataRow, string>
    {
      [DebuggerNonUserCode]
      internal ColumnDefinition()
        {
        }

      /// <summary>
      /// Reads the columns sub_type_name, type_name, length, precision, scale, nullable,
      /// computed_source and column_name; a row lacking any of them makes the DataRow indexer
      /// throw.
      /// </summary>
      public override string Invoke(DataRow record)
      {
        // A sub-type name is preferred over the base type name, except when it is DBNull or equals
        // "unspecified" after trimming.
        object subTypeName = record["sub_type_name"];
        string typeName = record["type_name"].ToString();
        string dataType;
        if (subTypeName is DBNull)
          dataType = typeName.ToString().Trim();
        else if (string.Equals(subTypeName.ToString().Trim(), "unspecified"))
          dataType = typeName.ToString().Trim();
        else
          dataType = subTypeName.ToString().Trim();
        // Lower-casing lets the size test match "VARCHAR" and "varchar" alike.
        string lowerType = dataType.ToLower();
        string size;
        // Only char/varchar get a length and only decimal/numeric get precision and scale; any
        // other type gets an empty size, which leaves two spaces in the output, e.g. "INTEGER  NOT
        // NULL".
        if (string.Equals(lowerType, "char") || string.Equals(lowerType, "varchar"))
          size = "(" + record["length"].ToString().Trim() + ")";
        else if (string.Equals(lowerType, "decimal") || string.Equals(lowerType, "numeric"))
          size = "(" + record["precision"].ToString().Trim() + ", " + record["scale"].ToString().Replace("-", "").Trim() + ")";
        else
          size = "";
        // Only the exact text "1" counts as nullable; "0", an empty value or DBNull (whose
        // ToString is empty) all yield NOT NULL.
        string nullable = record["nullable"].ToString().Trim();
        string nullability;
        if (string.Equals(nullable, "1"))
          nullability = "NULL";
        else
          nullability = "NOT NULL";
        // A non-null computed source takes the place of the whole type, size and nullability part,
        // giving for example "\n\tTOTAL COMPUTED BY (PRICE * QTY),".
        object computedSource = record["computed_source"];
        string computed;
        if (computedSource is DBNull)
          computed = "";
        else
          computed = "COMPUTED BY " + record["computed_source"].ToString().Trim();
        // The column name is trimmed, so padded names still give a single space before the
        // definition.
        string columnPrefix = "\n\t" + record["column_name"].ToString().Trim() + " ";
        string definition;
        if (computedSource is DBNull)
          definition = dataType + " " + size + " " + nullability;
        else
          definition = computed;
        // Every fragment ends with a comma, including the last, so a caller joining them gets a
        // trailing comma.
        return columnPrefix + definition + ",";
      }
    }

    /// <summary>
    /// Maps the first n rows of a DataTable through a row formatter into a string list, keeping row
    /// order.
    /// </summary>
    [Serializable]
    internal sealed class ColumnDefinitionList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      /// <summary>
      /// Table whose rows are formatted; Invoke indexes Rows[n - 1], so n must not exceed its row
      /// count.
      /// </summary>
      public DataTable fields;
      /// <summary>
      /// Per-row formatter, for example a ColumnDefinition instance.
      /// </summary>
      public FSharpFunc<DataRow, string> rowdef;

      [DebuggerNonUserCode]
      internal ColumnDefinitionList(DataTable fields, FSharpFunc<DataRow, string> rowdef)
        {
          this.fields = fields;
          this.rowdef = rowdef;
        }

      /// <summary>
      /// Walks backwards so that consing onto the front keeps row order: with n = 2 and acc empty,
      /// row 1 is consed first and row 0 then goes in front of it, giving [f(row0); f(row1)].
      /// Entries already in acc stay behind the new ones, and n &lt;= 0 returns acc unchanged.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          acc = FSharpList<string>.Cons(rowdef.Invoke(fields.Rows[n - 1]), acc);
          n = n - 1;
        }
        return acc;
      }
    }

    /// <summary>
    /// Collects the first-column value of the first n rows as strings, keeping row order.
    /// </summary>
    [Serializable]
    internal sealed class FirstColumnList : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      /// <summary>
      /// Source table; only column 0 of each row is read.
      /// </summary>
      public DataTable Table;

      [DebuggerNonUserCode]
      internal FirstColumnList(DataTable lst)
        {
          this.Table = lst;
        }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // ToString on DBNull gives an empty string, so null cells become "" and are not skipped.
          acc = FSharpList<string>.Cons(Table.Rows[n - 1][0].ToString(), acc);
          n = n - 1;
        }
        return acc;
      }
    }

    /// <summary>
    /// Builds the pieces of a query that finds procedures, triggers, views, functions and computed
    /// columns whose source text contains the search string.
    /// </summary>
    [Serializable]
    internal sealed class SourceSearchQuery : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      /// <summary>
      /// Requested object types; n passed to Invoke is expected to be at most types.Length, since
      /// types[n - 1] is read.
      /// </summary>
      public FSharpList<ObjectType> types;
      /// <summary>
      /// Raw search text; it is quote-escaped before use.
      /// </summary>
      public string searchStr;
      /// <summary>
      /// Chooses position() matching on the raw text or containing matching on upper-cased text.
      /// </summary>
      public bool caseSensitive;

      [DebuggerNonUserCode]
      internal SourceSearchQuery(FSharpList<ObjectType> types, string searchStr, bool caseSensitive)
        {
          this.types = types;
          this.searchStr = searchStr;
          this.caseSensitive = caseSensitive;
        }

      /// <summary>
      /// Returns one select per recognised type, ordered as in types; any other type, such as
      /// TABLE, adds nothing.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        // Doubling single quotes keeps the text inside its SQL literal: O'Brien becomes O''Brien.
        string pattern = searchStr == null ? null : searchStr.Replace("'", "''");
        while (n > 0)
        {
          // Because the walk goes backwards, the last type never gets a separator and each earlier
          // select gets a trailing " union all " only once a later select is in acc. Trace for
          // [PROCEDURE; VIEW]: n = 2 adds the VIEW select bare, then n = 1 adds the PROCEDURE
          // select ending in " union all ", so concatenating the list gives one valid union. If
          // the last type is unrecognised, acc stays empty and the select added next also gets no
          // separator.
          string separator = string.Join("", acc).Length > 0 && n < types.Length ? " union all " : "";
          ObjectType objectType = types[n - 1];
          if (caseSensitive)
          {
            // In this branch position('text' in column) > 0 does an exact, case-sensitive
            // substring match.
            if (objectType.Equals(ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where position('{0}' in rdb$procedure_source) > 0" + separator, pattern), acc);
            else if (objectType.Equals(ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where position('{0}' in rdb$trigger_source) > 0" + separator, pattern), acc);
            else if (objectType.Equals(ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where position('{0}' in rdb$view_source) > 0" + separator, pattern), acc);
            else if (objectType.Equals(ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where position('{0}' in rdb$entrypoint) > 0" + separator, pattern), acc);
            else if (objectType.Equals(ObjectType.COMPUTED_COLUMN, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relation_fields r left join rdb$fields f on r.rdb$field_source = f.rdb$field_name where position('{0}' in f.rdb$computed_source) > 0 or (f.rdb$computed_source is not null and position('{0}' in r.rdb$field_name) > 0)" + separator, pattern), acc);
          }
          else
          {
            // In this branch both the column and the pattern are upper-cased before containing, so
            // the match ignores case.
            if (objectType.Equals(ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where upper(rdb$procedure_source) containing ('{0}')" + separator, pattern.ToUpper()), acc);
            else if (objectType.Equals(ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where upper(rdb$trigger_source) containing ('{0}')" + separator, pattern.ToUpper()), acc);
            else if (objectType.Equals(ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where upper(rdb$view_source) containing ('{0}')" + separator, pattern.ToUpper()), acc);
            else if (objectType.Equals(ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where upper(rdb$entrypoint) containing ('{0}')" + separator, pattern.ToUpper()), acc);
            else if (objectType.Equals(ObjectType.COMPUTED_COLUMN, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons(string.Format("select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relation_fields r left join rdb$fields f on r.rdb$field_source = f.rdb$field_name where upper(f.rdb$computed_source) containing ('{0}') or (f.rdb$computed_source is not null and upper(r.rdb$field_name) containing ('{0}'))" + separator, pattern.ToUpper()), acc);
          }
          n = n - 1;
        }
        return acc;
      }
    }

    /// <summary>
    /// Builds the pieces of a query that finds database objects whose names contain the search
    /// string, over ten object types.
    /// </summary>
    [Serializable]
    internal sealed class NameSearchQuery : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      /// <summary>
      /// Requested object types, read from index n - 1 downwards in Invoke.
      /// </summary>
      public FSharpList<ObjectType> types;
      /// <summary>
      /// Raw name fragment; it is quote-escaped before use.
      /// </summary>
      public string search;
      /// <summary>
      /// Chooses case-sensitive position() matching or upper-cased containing matching.
      /// </summary>
      public bool caseSensitive;

      [DebuggerNonUserCode]
      internal NameSearchQuery(FSharpList<ObjectType> types, string search, bool caseSensitive)
        {
          this.types = types;
          this.search = search;
          this.caseSensitive = caseSensitive;
        }

      /// <summary>
      /// Same backward walk and separator rule as SourceSearchQuery, but each select is built by
      /// concatenation and carries a trailing space before its separator.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        // Doubling quotes keeps names such as O'Brien inside the SQL literal.
        string pattern = search == null ? null : search.Replace("'", "''");
        while (n > 0)
        {
          // The last type in the list never gets " union all "; earlier ones get it only when a
          // later select has already been added to acc.
          string separator = string.Join("", acc).Length != 0 && n < types.Length ? " union all " : "";
          ObjectType objectType = types[n - 1];
          if (caseSensitive)
          {
            // Views and tables both come from rdb$relations and are told apart by rdb$view_blr
            // being non-null or null; primary keys are limited by constraint type, while foreign
            // keys come from rdb$ref_constraints.
            if (objectType.Equals(ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where position('" + pattern + "' in rdb$procedure_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where position('" + pattern + "' in rdb$trigger_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where rdb$view_blr is not null and position('" + pattern + "' in rdb$relation_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where position('" + pattern + "' in rdb$function_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.TABLE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relations where rdb$view_blr is null and position('" + pattern + "' in rdb$relation_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$constraint_name as name, cast('FOREIGN_KEY' as varchar(20)) as typ from rdb$ref_constraints where position('" + pattern + "' in rdb$constraint_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$constraint_name as name, cast('PRIMARY_KEY' as varchar(20)) as typ from rdb$relation_constraints where rdb$constraint_type = 'PRIMARY KEY' and position('" + pattern + "' in rdb$constraint_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$index_name as name, cast('INDEX' as varchar(20)) as typ from rdb$indices where position('" + pattern + "' in rdb$index_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$generator_name as name, cast('SEQUENCE' as varchar(20)) as typ from rdb$generators where position('" + pattern + "' in rdb$generator_name) > 0 " + separator, acc);
            else if (objectType.Equals(ObjectType.TYPE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$field_name as name, cast('TYPE' as varchar(20)) as typ from rdb$fields where position('" + pattern + "' in rdb$field_name) > 0 " + separator, acc);
          }
          else
          {
            // Same branch set as the case-sensitive side, with the column and the pattern
            // upper-cased before containing.
            if (objectType.Equals(ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$procedure_name as name, cast('PROCEDURE' as varchar(20)) as typ from rdb$procedures where upper(rdb$procedure_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$trigger_name as name, cast('TRIGGER' as varchar(20)) as typ from rdb$triggers where upper(rdb$trigger_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$relation_name as name, cast('VIEW' as varchar(20)) as typ from rdb$relations where rdb$view_blr is not null and upper(rdb$relation_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.FUNCTION, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$function_name as name, cast('FUNCTION' as varchar(20)) as typ from rdb$functions where upper(rdb$function_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.TABLE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$relation_name as name, cast('TABLE' as varchar(20)) as typ from rdb$relations where rdb$view_blr is null and upper(rdb$relation_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$constraint_name as name, cast('FOREIGN_KEY' as varchar(20)) as typ from rdb$ref_constraints where upper(rdb$constraint_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$constraint_name as name, cast('PRIMARY_KEY' as varchar(20)) as typ from rdb$relation_constraints where rdb$constraint_type = 'PRIMARY KEY' and upper(rdb$constraint_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$index_name as name, cast('INDEX' as varchar(20)) as typ from rdb$indices where upper(rdb$index_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$generator_name as name, cast('SEQUENCE' as varchar(20)) as typ from rdb$generators where upper(rdb$generator_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
            else if (objectType.Equals(ObjectType.TYPE, LanguagePrimitives.GenericEqualityComparer))
              acc = FSharpList<string>.Cons("select rdb$field_name as name, cast('TYPE' as varchar(20)) as typ from rdb$fields where upper(rdb$field_name) containing ('" + pattern.ToUpper() + "') " + separator, acc);
          }
          // Moving to the previous type means the next select is consed in front of the current
          // one, which keeps the types' order in the result.
          n = n - 1;
        }
        return acc;
      }
    }
  }
}
