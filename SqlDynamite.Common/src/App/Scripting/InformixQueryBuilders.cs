/*
 * Closure classes that each build a list of strings from catalog data for Informix metadata work:
 * database names from a DataTable, column definition fragments, first-column values, and SQL text
 * that lists or searches database objects. The two-argument collectors count an index n down to 1
 * and cons each new item onto the accumulator. Items therefore come out in index order, ahead of
 * whatever the accumulator already held. Classes without a constructor rely on their public fields
 * being assigned before Invoke runs. Those fields point back into an InformixMetadataFinder for
 * its connection and type-name mapping.
 */
using System;
using System.Linq;
using System.Runtime;
using System.Data;
using Microsoft.FSharp.Core;

namespace App.Scripting
{
  internal static class InformixQueryBuilders {
    /// <summary>
    /// Prefixes each database name with the value after '=' in the second ';'-separated segment of
    /// the finder's connection string, followed by a slash.
    /// </summary>
    [Serializable]
    internal class DatabaseNameCollector : OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>> {
      /// <summary>
      /// Supplies the connection whose connection string provides the name prefix; must be set
      /// before Invoke.
      /// </summary>
      public SqlDynamite.Common.InformixMetadataFinder @this;
      /// <summary>
      /// Rows whose first column holds a database name; Invoke reads rows 0 through n-1, so n must
      /// not exceed the row count.
      /// </summary>
      public System.Data.DataTable Databases;
      public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc) {
        while (n > 0) {
          // Index 1 is the second segment, so a connection string with fewer than two segments, or
          // a second segment without '=', throws IndexOutOfRangeException.
          string serverPart = this.@this._connection.ConnectionString.Split(new char[] {';'})[1];
          // Example: a second segment "Server=s1" and a row value "db " give "s1/db"; Trim applies
          // to the whole joined string, not to each part.
          string name = string.Concat(serverPart.Split(new char[] {'='})[1] + "/", Databases.Rows[n - 1][0].ToString()).Trim();
          // Walking from row n-1 down while consing to the front leaves the finished list in row
          // order.
          acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(name, acc);
          n = n - 1;
        }
        return acc;
      }
    }
    /// <summary>
    /// Turns one row of the fields table into one column line of a table definition.
    /// </summary>
    [Serializable]
    internal class ColumnDefinitionBuilder : FSharpFunc<int, string> {
      public SqlDynamite.Common.InformixMetadataFinder @this;
      public System.Data.DataTable fields;
      public override string Invoke(int index) {
        System.Data.DataRow row = fields.Rows[index];
        // The raw type_name value goes through the finder's NumberToType, and that result decides
        // whether a length is appended.
        string typeName = this.@this.NumberToType(row["type_name"].ToString());
        string head = string.Concat(string.Concat(string.Concat("\n\t" + row["column_name"].ToString(), " "), typeName), " ");
        string length;
        // ToLower makes the match case-insensitive, so "VARCHAR" also gets a length.
        switch (typeName.ToLower()) {
          case "char":
          case "nchar":
          case "varchar":
          case "nvarchar":
            // Only these four character types carry a length; for example, length "10" gives "(10
            // ) ", and every other type gets an empty string here.
            length = string.Concat("(" + row["length"].ToString().Trim(), " ) ");
            break;
          default:
            length = "";
            break;
        }
        // Any nullable value other than "1" after trimming, including an empty one, yields NOT
        // NULL.
        string nullability = string.Equals(row["nullable"].ToString().Trim(), "1") ? "NULL" : "NOT NULL";
        // Example: column id, type varchar, length 10, nullable 0 gives "\n\tid varchar (10 ) NOT
        // NULL,"; every line ends with a comma, the last one included.
        return string.Concat(string.Concat(head + length, nullability), ",");
      }
    }
    /// <summary>
    /// Calls a per-index string function, such as ColumnDefinitionBuilder, for indices 0 to n-1 and
    /// places the results in index order in front of acc; an n of zero or less returns acc
    /// unchanged.
    /// </summary>
    [Serializable]
    internal class RowDefinitionCollector : OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>> {
      public FSharpFunc<int, string> rowdef;
      internal RowDefinitionCollector(FSharpFunc<int, string> rowdef) {
        this.rowdef = rowdef;
      }
      public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc) {
        while (n > 0) {
          acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(rowdef.Invoke(n - 1), acc);
          n = n - 1;
        }
        return acc;
      }
    }
    /// <summary>
    /// Collects the first-column value of rows 0 to n-1 as strings, in row order.
    /// </summary>
    [Serializable]
    internal class FirstColumnCollector : OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>> {
      public System.Data.DataTable Rows;
      internal FirstColumnCollector(System.Data.DataTable rows) {
        this.Rows = rows;
      }
      public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc) {
        while (n > 0) {
          acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(Rows.Rows[n - 1][0].ToString(), acc);
          n = n - 1;
        }
        return acc;
      }
    }
    /// <summary>
    /// Builds one LIKE search query for each entry in types that is PROCEDURE, TRIGGER or VIEW; any
    /// other type adds nothing.
    /// </summary>
    [Serializable]
    internal class ObjectSearchQueryBuilder : OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>> {
      public Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types;
      public string searchStr;
      public bool caseSensitive;
      internal ObjectSearchQueryBuilder(Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types, string searchStr, bool caseSensitive) {
        this.types = types;
        this.searchStr = searchStr;
        this.caseSensitive = caseSensitive;
      }
      public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc) {
        // Doubling single quotes keeps the search text inside the SQL string literal.
        string pattern = searchStr == null ? null : searchStr.Replace("'", "''");
        while (n > 0) {
          // The type at the end of the list gets no separator, and an earlier one gets " union all
          // " only once a query already sits in acc, so joining the result yields one union.
          // Example: types [PROCEDURE; VIEW] give the VIEW query bare, then the PROCEDURE query
          // ending in " union all ".
          string separator = (string.Join("", acc).Length > 0 && n < types.Length) ? " union all " : "";
          SqlDynamite.Common.ObjectType type = types[n - 1];
          string query = null;
          // Case-sensitive queries compare the stored text as it is; the other branch lowers both
          // the stored text and the pattern.
          if (caseSensitive) {
            if (type.Equals(SqlDynamite.Common.ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer)) {
              query = string.Format(string.Concat("select procname as name, 'PROCEDURE' as type from sysprocedures as a inner join sysprocbody as b on a.procid = b.procid where data like '%{0}%'", separator), pattern);
            } else if (type.Equals(SqlDynamite.Common.ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer)) {
              query = string.Format(string.Concat("select trigname as name, 'TRIGGER' as type from systriggers as a inner join systrigbody as b on a.trigid = b.trigid where data like '%{0}%'", separator), pattern);
            } else if (type.Equals(SqlDynamite.Common.ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer)) {
              query = string.Format(string.Concat("SELECT a.tabname, 'VIEW' as type FROM sysdepend c, systables a, systables b, sysviews d WHERE a.tabtype='V' AND btabid=a.tabid AND dtabid=b.tabid and b.tabid=d.tabid and viewtext like '%{0}%'", separator), pattern);
            }
          } else {
            // For a null search string, pattern.ToLower() here throws NullReferenceException once
            // a matching type is reached, whereas the case-sensitive branch formats a null pattern
            // as empty text.
            if (type.Equals(SqlDynamite.Common.ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer)) {
              query = string.Format(string.Concat("select procname as name, 'PROCEDURE' as type from sysprocedures as a inner join sysprocbody as b on a.procid = b.procid where lower(data) like '%{0}%'", separator), pattern.ToLower());
            } else if (type.Equals(SqlDynamite.Common.ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer)) {
              query = string.Format(string.Concat("select trigname as name, 'TRIGGER' as type from systriggers as a inner join systrigbody as b on a.trigid = b.trigid where lower(data) like '%{0}%'", separator), pattern.ToLower());
            } else if (type.Equals(SqlDynamite.Common.ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer)) {
              query = string.Format(string.Concat("SELECT a.tabname, 'VIEW' as type FROM sysdepend c, systables a, systables b, sysviews d WHERE a.tabtype = 'V' AND btabid=a.tabid AND dtabid=b.tabid and b.tabid=d.tabid and lower(viewtext) like '%{0}%'", separator), pattern.ToLower());
            }
          }
          // Types with no query are skipped without changing acc.
          if (query != null) {
            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(query, acc);
          }
          n = n - 1;
        }
        return acc;
      }
    }
    /// <summary>
    /// Builds an unfiltered listing query, tagged with its type name, for each of eight object
    /// types, and chains them with the same separator rule as ObjectSearchQueryBuilder.
    /// </summary>
    [Serializable]
    internal class ObjectListQueryBuilder : OptimizedClosures.FSharpFunc<int, Microsoft.FSharp.Collections.FSharpList<string>, Microsoft.FSharp.Collections.FSharpList<string>> {
      public Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types;
      public string startQuery;
      internal ObjectListQueryBuilder(Microsoft.FSharp.Collections.FSharpList<SqlDynamite.Common.ObjectType> types, string startQuery) {
        this.types = types;
        this.startQuery = startQuery;
      }
      public override Microsoft.FSharp.Collections.FSharpList<string> Invoke(int n, Microsoft.FSharp.Collections.FSharpList<string> acc) {
        while (n > 0) {
          // acc counts as holding no query yet while its joined text has exactly startQuery's
          // length, so startQuery's own text in acc does not trigger a separator; the last type in
          // the list never gets " union all ".
          string separator = (string.Join("", acc).Length != startQuery.Length && n < types.Length) ? " union all " : "";
          SqlDynamite.Common.ObjectType type = types[n - 1];
          string query = null;
          if (type.Equals(SqlDynamite.Common.ObjectType.PROCEDURE, LanguagePrimitives.GenericEqualityComparer)) {
            query = string.Concat("select procname as name, 'PROCEDURE' as type from sysprocedures", separator);
          } else if (type.Equals(SqlDynamite.Common.ObjectType.TRIGGER, LanguagePrimitives.GenericEqualityComparer)) {
            query = string.Concat("select trigname as name, 'TRIGGER' as type from systriggers", separator);
          } else if (type.Equals(SqlDynamite.Common.ObjectType.VIEW, LanguagePrimitives.GenericEqualityComparer)) {
            query = string.Concat("SELECT a.tabname, 'VIEW' as type FROM sysdepend c, systables a, systables b, sysviews d WHERE a.tabtype ='V' AND btabid=a.tabid AND dtabid=b.tabid and b.tabid=d.tabid", separator);
          } else if (type.Equals(SqlDynamite.Common.ObjectType.TABLE, LanguagePrimitives.GenericEqualityComparer)) {
            // Tables are systables rows with tabtype 'T' or 'E'; sequences further down come from
            // the same catalog with tabtype 'Q'.
            query = string.Concat("select tabname as name, 'TABLE' as type from systables WHERE tabtype in ('T', 'E')", separator);
          } else if (type.Equals(SqlDynamite.Common.ObjectType.FOREIGN_KEY, LanguagePrimitives.GenericEqualityComparer)) {
            // Foreign and primary keys both come from sysconstraints and are told apart by
            // constrtype 'R' or 'P'.
            query = string.Concat("select constrname as name, 'FOREIGN_KEY' as type from sysconstraints where constrtype = 'R'", separator);
          } else if (type.Equals(SqlDynamite.Common.ObjectType.PRIMARY_KEY, LanguagePrimitives.GenericEqualityComparer)) {
            query = string.Concat("select constrname as name, 'PRIMARY_KEY' as type from sysconstraints where constrtype = 'P'", separator);
          } else if (type.Equals(SqlDynamite.Common.ObjectType.INDEX, LanguagePrimitives.GenericEqualityComparer)) {
            query = string.Concat("select idxname as name, 'INDEX' as type from sysindexes", separator);
          } else if (type.Equals(SqlDynamite.Common.ObjectType.SEQUENCE, LanguagePrimitives.GenericEqualityComparer)) {
            query = string.Concat("select tabname as name, 'SEQUENCE' as type from systables WHERE tabtype = 'Q'", separator);
          }
          if (query != null) {
            acc = Microsoft.FSharp.Collections.FSharpList<string>.Cons(query, acc);
          }
          n = n - 1;
        }
        return acc;
      }
    }
  }
}
