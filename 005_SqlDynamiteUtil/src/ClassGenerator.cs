using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace SqlDynamite.Util
{
	public static class ClassGenerator
	{
		/// <summary>
		/// Maps a column's CLR type to the type name written in generated source for the given
		/// language. Returns null for a language other than C#, F# or VB.NET.
		/// </summary>
		private static string GetColumnTypeName(string lang, DataColumn dataColumn, bool nullable)
		{
			string list = null;
			if (lang == "C#")
			{
				string[] specialTypes = new[]{"String", "Decimal", "Double", "Byte", "Byte[]", "Object"};
				string[] except = new[]{"string", "byte[]", "SqlGeometry", "SqlGeography", "object", "IPAddress", "LocalDate", "LocalTime"};
				list = dataColumn.DataType.Name;
				// Only the listed names become keywords by lowercasing, e.g. "Decimal" gives
				// "decimal". "Byte[]" gives "byte[]", which also keeps it in the except list.
				if (specialTypes.Contains(list))
					list = list.ToLower();
				switch (list)
				{
					case "Boolean":
						list = "bool";
						break;
					case "Int16":
						list = "short";
						break;
					case "Int32":
						list = "int";
						break;
					case "Int64":
						list = "long";
						break;
					case "Single":
						list = "float";
						break;
				}
				// Reference types in the except list never get "?". The suffix is added before
				// namespace prefixing, so "Sql..." and "BigInteger?" keep it after the prefix.
				if (dataColumn.AllowDBNull && !except.Contains(list) && nullable)
					list += "?";
				if (list == "LocalDate" || list == "LocalTime")
					list = "Cassandra." + list;
				if (list.StartsWith("Sql", StringComparison.OrdinalIgnoreCase))
					list = "Microsoft.SqlServer.Types." + list;
				if (list == "IPAddress")
					list = "System.Net.IPAddress";
				if (list.StartsWith("BigInteger", StringComparison.OrdinalIgnoreCase))
					list = "System.Numerics." + list;
				// A generic type's Name carries an arity suffix such as "Tuple`2", so it is
				// rebuilt from its type arguments instead.
				if (list.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase) || list.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase) || list.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
					list = GetGenericArguments(lang, dataColumn.DataType, nullable);
			}
			else if (lang == "F#")
			{
				string[] specialTypes = new[]{"String", "Decimal", "Byte", "Int16", "Int64", "Single"};
				string[] except = new[]{"string", "byte array", "Microsoft.SqlServer.Types.SqlGeometry", "Microsoft.SqlServer.Types.SqlGeography", "obj", "System.Net.IPAddress", "Cassandra.LocalDate", "Cassandra.LocalTime"};
				list = dataColumn.DataType.Name;
				// "Int16", "Int64" and "Single" lowercase to F# abbreviations "int16", "int64" and
				// "single". "Double" maps to "float" because F# float is 64-bit.
				if (specialTypes.Contains(list))
					list = list.ToLower();
				else
				{
					switch (list)
					{
						case "Boolean":
							list = "bool";
							break;
						case "Byte[]":
							list = "byte array";
							break;
						case "Double":
							list = "float";
							break;
						case "Int32":
							list = "int";
							break;
						case "Object":
							list = "obj";
							break;
					}
				}
				if (list == "LocalDate" || list == "LocalTime")
					list = "Cassandra." + list;
				if (list.StartsWith("Sql", StringComparison.OrdinalIgnoreCase))
					list = "Microsoft.SqlServer.Types." + list;
				if (list == "IPAddress")
					list = "System.Net.IPAddress";
				if (list == "BigInteger")
					list = "System.Numerics.BigInteger";
				// Generic types skip the Nullable wrapper. The except list here holds fully
				// qualified names because prefixing has already happened by this point.
				if (list.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase) || list.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase) || list.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
					list = GetGenericArguments(lang, dataColumn.DataType, nullable);
				else if (dataColumn.AllowDBNull && !except.Contains(list))
				{
					// F# has no "?" suffix, so nullable value columns become Nullable<T>.
					list = (nullable ? "Nullable<" + list + ">" : list);
				}
			}
			else if (lang == "VB.NET")
			{
				// VB keeps the CLR names, such as "String", unchanged, so this list holds CLR
				// names rather than keywords.
				string[] except = new[]{"String", "Byte()", "SqlGeometry", "SqlGeography", "Object", "IPAddress", "LocalDate", "LocalTime"};
				list = dataColumn.DataType.Name;
				switch (list)
				{
					case "Byte[]":
						list = "Byte()";
						break;
					case "DateTime":
						list = "Date";
						break;
					case "Int16":
						list = "Short";
						break;
					case "Int32":
						list = "Integer";
						break;
					case "Int64":
						list = "Long";
						break;
				}
				if (dataColumn.AllowDBNull && !except.Contains(list) && nullable)
					list += "?";
				if (list == "LocalDate" || list == "LocalTime")
					list = "Cassandra." + list;
				if (list.StartsWith("Sql", StringComparison.OrdinalIgnoreCase))
					list = "Microsoft.SqlServer.Types." + list;
				if (list == "IPAddress")
					list = "System.Net.IPAddress";
				if (list.StartsWith("BigInteger", StringComparison.OrdinalIgnoreCase))
					list = "System.Numerics." + list;
				if (list.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase) || list.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase) || list.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
					list = GetGenericArguments(lang, dataColumn.DataType, nullable);
			}
			return list;
		}
		/// <summary>
		/// Builds generic type syntax by recursing into GetColumnTypeName for each type argument.
		/// An unrecognised generic returns an empty string.
		/// </summary>
		private static string GetGenericArguments(string lang, Type type, bool nullable)
		{
			var list = new StringBuilder();
			string str = null;
			if (type.Name.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase))
				str = "Tuple";
			else if (type.Name.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase))
				str = "IDictionary";
			else if (type.Name.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
				str = "IEnumerable";
			if (str != null)
			{
				if (lang == "C#")
				{
					list.Append(str + "<");
					Type[] genericArguments = type.GetGenericArguments();
					for (int i = 0; i < genericArguments.Length; i++)
					{
						Type type2 = genericArguments[i];
						// A DataColumn is created only to carry the argument type. Its AllowDBNull
						// defaults to true, so value-type arguments get "?" whenever nullable is
						// set.
						list.Append(GetColumnTypeName(lang, new DataColumn(null, type2), nullable));
						if (i < genericArguments.Length - 1)
							list.Append(",");
					}
					list.Append(">");
				}
				else if (lang == "F#")
				{
					if (type.Name.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase))
					{
						list.Append("(");
						Type[] genericArguments = type.GetGenericArguments();
						for (int i = 0; i < genericArguments.Length; i++)
						{
							Type type2 = genericArguments[i];
							// F# tuples are written as "(int * string)", and their elements are
							// never made nullable.
							list.Append(GetColumnTypeName(lang, new DataColumn(null, type2), false));
							if (i < genericArguments.Length - 1)
								list.Append(" * ");
						}
						list.Append(")");
					}
					else
					{
						list.Append(str + "<");
						Type[] genericArguments = type.GetGenericArguments();
						for (int i = 0; i < genericArguments.Length; i++)
						{
							Type type2 = genericArguments[i];
							list.Append(GetColumnTypeName(lang, new DataColumn(null, type2), nullable));
							if (i < genericArguments.Length - 1)
								list.Append(",");
						}
						list.Append(">");
					}
				}
				else if (lang == "VB.NET")
				{
					list.Append(str + "(Of ");
					Type[] genericArguments = type.GetGenericArguments();
					for (int i = 0; i < genericArguments.Length; i++)
					{
						Type type2 = genericArguments[i];
						list.Append(GetColumnTypeName(lang, new DataColumn(null, type2), nullable));
						if (i < genericArguments.Length - 1)
							list.Append(", ");
					}
					list.Append(")");
				}
			}
			return list.ToString();
		}
		/// <summary>
		/// Emits a single entity class with one property per column of dt. Table and column names
		/// are pasted verbatim, so names that are not valid identifiers produce source that will
		/// not compile.
		/// </summary>
		public static string GenerateClass(string lang, bool annotateData, string nmspc, string tableName, DataTable dt, bool nullable)
		{
			var str = new StringBuilder();
			if (lang == "C#")
			{
				str.Append("using System;\n");
				str.Append("using System.Collections.Generic;\n");
				if (annotateData)
					str.Append("using System.ComponentModel.DataAnnotations.Schema;\n");
				str.Append("\n");
				str.Append("namespace " + nmspc + "\n");
				str.Append("{\n");
				if (annotateData)
					str.Append("\t[Table(\"" + tableName + "\")]\n");
				str.Append("\tpublic class " + tableName + "\n");
				str.Append("\t{\n");
				foreach (DataColumn dataColumn in dt.Columns)
				{
					var columnName = dataColumn.ColumnName;
					var str3 = GetColumnTypeName(lang, dataColumn, nullable);
					// Without annotations, a blank line takes the attribute's place so that
					// property spacing stays the same.
					if (annotateData)
						str.Append("\t\t[Column(\"" + columnName + "\")]\n");
					else
						str.Append("\n");
					str.Append("\t\tpublic " + str3 + " " + columnName);
					str.Append(" { get; set; }\n");
				}
				str.Append("\t}\n");
				str.Append("}");
			}
			else if (lang == "F#")
			{
				str.Append("namespace " + nmspc + "\n");
				str.Append("\n");
				str.Append("open System\n");
				str.Append("open System.Collections.Generic\n");
				if (annotateData)
					str.Append("open System.ComponentModel.DataAnnotations.Schema\n");
				str.Append("\n");
				if (annotateData)
					str.Append("[<Table(\"" + tableName + "\")>]\n");
				str.Append("type " + tableName + "()=\n");
				str.Append("\n");
				foreach (DataColumn dataColumn in dt.Columns)
				{
					var columnName = dataColumn.ColumnName;
					var str3 = GetColumnTypeName(lang, dataColumn, nullable);
					if (annotateData)
						str.Append("    [<Column(\"" + columnName + "\")>]\n");
					else
						str.Append("    \n");
					// An auto-property in F# needs an initialiser, and Unchecked.defaultof gives
					// the type's default value for any type.
					str.Append("    member val " + columnName + " : " + str3 + " = Unchecked.defaultof<" + str3 + ">");
					str.Append(" with get, set\n");
				}
				str.Append("\n");
			}
			else if (lang == "VB.NET")
			{
				str.Append("Imports System\n");
				str.Append("Imports System.Collections.Generic\n");
				if (annotateData)
					str.Append("Imports System.ComponentModel.DataAnnotations.Schema\n");
				str.Append("\n");
				str.Append("Namespace " + nmspc + "\n");
				str.Append("\n");
				if (annotateData)
					str.Append("\t<Table(\"" + tableName + "\")>\n");
				str.Append("\tPublic Class " + tableName + "\n");
				str.Append("\t\n");
				foreach (DataColumn dataColumn in dt.Columns)
				{
					var columnName = dataColumn.ColumnName;
					var str3 = GetColumnTypeName(lang, dataColumn, nullable);
					if (annotateData)
						str.Append("\t\t<Column(\"" + columnName + "\")>\n");
					else
						str.Append("\n");
					str.Append("\t\tPublic Property " + columnName + " As " + str3 + "\n");
				}
				str.Append("\t\n");
				str.Append("\tEnd Class\n");
				str.Append("\n");
				str.Append("End Namespace\n");
			}
			return str.ToString();
		}
	}
}
