/*
 * Generates C#, F# or VB.NET source text for a class with one property per column of a DataTable.
 * GenerateClass writes the language's header, namespace and optional table and column attributes,
 * and asks GetColumnTypeName for each property's type. GetColumnTypeName turns the column's CLR
 * type name into that language's spelling, adds a nullable marker, and prefixes some names with
 * their namespace. For Tuple, IDictionary and IEnumerable types it hands off to
 * GetGenericArguments, which calls GetColumnTypeName again for each type argument, so nested
 * generics resolve recursively. A language string other than the three handled yields a null type
 * name or empty class text.
 */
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
		/// Maps a column's CLR type name to the spelling used by the target language, returning
		/// null if lang is not "C#", "F#" or "VB.NET".
		/// </summary>
		private static string GetColumnTypeName(string lang, DataColumn dataColumn, bool nullable)
		{
			string typeName = null;
			if (lang == "C#")
			{
				// These names only need lowercasing to become C# keywords, so "Byte[]" becomes
				// "byte[]" and "Double" becomes "double"; the switch below handles names that
				// differ more.
				string[] specialTypes = new[]{"String", "Decimal", "Double", "Byte", "Byte[]", "Object"};
				// Types listed here never get a "?" suffix: reference types, plus some that are
				// matched by name.
				string[] except = new[]{"string", "byte[]", "SqlGeometry", "SqlGeography", "object", "IPAddress", "LocalDate", "LocalTime"};
				typeName = dataColumn.DataType.Name;
				if (specialTypes.Contains(typeName))
					typeName = typeName.ToLower();
				switch (typeName)
				{
					case "Boolean":
						typeName = "bool";
						break;
					case "Int16":
						typeName = "short";
						break;
					case "Int32":
						typeName = "int";
						break;
					case "Int64":
						typeName = "long";
						break;
					case "Single":
						typeName = "float";
						break;
				}
				// The "?" is added before the namespace prefixes below, which is why those checks
				// use StartsWith. For example, a nullable BigInteger column becomes "BigInteger?"
				// and then "System.Numerics.BigInteger?"; an Int32 column allowing DBNull becomes
				// "int?".
				if (dataColumn.AllowDBNull && !except.Contains(typeName) && nullable)
					typeName += "?";
				if (typeName == "LocalDate" || typeName == "LocalTime")
					typeName = "Cassandra." + typeName;
				if (typeName.StartsWith("Sql", StringComparison.OrdinalIgnoreCase))
					typeName = "Microsoft.SqlServer.Types." + typeName;
				if (typeName == "IPAddress")
					typeName = "System.Net.IPAddress";
				if (typeName.StartsWith("BigInteger", StringComparison.OrdinalIgnoreCase))
					typeName = "System.Numerics." + typeName;
				// Generic CLR names carry an arity suffix such as "Tuple`2", so the prefix check
				// matches them; the whole name, including any "?" added above, is replaced by the
				// rebuilt generic form.
				if (typeName.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase) || typeName.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase) || typeName.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
					typeName = GetGenericArguments(lang, dataColumn.DataType, nullable);
			}
			else if (lang == "F#")
			{
				// F# keywords here are the lowercased CLR names, for example "Int64" becomes
				// "int64" and "Single" becomes "single".
				string[] specialTypes = new[]{"String", "Decimal", "Byte", "Int16", "Int64", "Single"};
				// Unlike the C# list, these entries are already fully qualified, because in this
				// branch the nullable test runs after the namespace prefixes are added.
				string[] except = new[]{"string", "byte array", "Microsoft.SqlServer.Types.SqlGeometry", "Microsoft.SqlServer.Types.SqlGeography", "obj", "System.Net.IPAddress", "Cassandra.LocalDate", "Cassandra.LocalTime"};
				typeName = dataColumn.DataType.Name;
				if (specialTypes.Contains(typeName))
					typeName = typeName.ToLower();
				else
				{
					switch (typeName)
					{
						case "Boolean":
							typeName = "bool";
							break;
						case "Byte[]":
							typeName = "byte array";
							break;
						case "Double":
							// F# "float" is the double-precision type, so Double maps to it.
							typeName = "float";
							break;
						case "Int32":
							typeName = "int";
							break;
						case "Object":
							typeName = "obj";
							break;
					}
				}
				if (typeName == "LocalDate" || typeName == "LocalTime")
					typeName = "Cassandra." + typeName;
				if (typeName.StartsWith("Sql", StringComparison.OrdinalIgnoreCase))
					typeName = "Microsoft.SqlServer.Types." + typeName;
				if (typeName == "IPAddress")
					typeName = "System.Net.IPAddress";
				if (typeName == "BigInteger")
					typeName = "System.Numerics.BigInteger";
				// Generic types are never wrapped in Nullable<>, because that wrapping sits in the
				// else branch.
				if (typeName.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase) || typeName.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase) || typeName.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
					typeName = GetGenericArguments(lang, dataColumn.DataType, nullable);
				else if (dataColumn.AllowDBNull && !except.Contains(typeName))
				{
					// With nullable off, a column allowing DBNull keeps the bare name; with it on,
					// Int32 becomes "Nullable<int>".
					typeName = (nullable ? "Nullable<" + typeName + ">" : typeName);
				}
			}
			else if (lang == "VB.NET")
			{
				// VB.NET keeps CLR names such as "Boolean" and "String", so only the names in the
				// switch below are renamed.
				string[] except = new[]{"String", "Byte()", "SqlGeometry", "SqlGeography", "Object", "IPAddress", "LocalDate", "LocalTime"};
				typeName = dataColumn.DataType.Name;
				switch (typeName)
				{
					case "Byte[]":
						typeName = "Byte()";
						break;
					case "DateTime":
						typeName = "Date";
						break;
					case "Int16":
						typeName = "Short";
						break;
					case "Int32":
						typeName = "Integer";
						break;
					case "Int64":
						typeName = "Long";
						break;
				}
				if (dataColumn.AllowDBNull && !except.Contains(typeName) && nullable)
					typeName += "?";
				if (typeName == "LocalDate" || typeName == "LocalTime")
					typeName = "Cassandra." + typeName;
				if (typeName.StartsWith("Sql", StringComparison.OrdinalIgnoreCase))
					typeName = "Microsoft.SqlServer.Types." + typeName;
				if (typeName == "IPAddress")
					typeName = "System.Net.IPAddress";
				if (typeName.StartsWith("BigInteger", StringComparison.OrdinalIgnoreCase))
					typeName = "System.Numerics." + typeName;
				if (typeName.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase) || typeName.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase) || typeName.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
					typeName = GetGenericArguments(lang, dataColumn.DataType, nullable);
			}
			return typeName;
		}
		/// <summary>
		/// Rebuilds a Tuple, IDictionary or IEnumerable type in the target language's generic
		/// syntax, resolving each type argument through GetColumnTypeName; any other type yields an
		/// empty string.
		/// </summary>
		private static string GetGenericArguments(string lang, Type type, bool nullable)
		{
			var builder = new StringBuilder();
			string genericName = null;
			if (type.Name.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase))
				genericName = "Tuple";
			else if (type.Name.StartsWith("IDictionary", StringComparison.OrdinalIgnoreCase))
				genericName = "IDictionary";
			else if (type.Name.StartsWith("IEnumerable", StringComparison.OrdinalIgnoreCase))
				genericName = "IEnumerable";
			if (genericName != null)
			{
				if (lang == "C#")
				{
					builder.Append(genericName + "<");
					Type[] genericArguments = type.GetGenericArguments();
					for (int i = 0; i < genericArguments.Length; i++)
					{
						Type argument = genericArguments[i];
						// A new DataColumn allows DBNull by default, so with nullable on,
						// value-type arguments get the marker, giving for example
						// "Tuple<int?,string>".
						builder.Append(GetColumnTypeName(lang, new DataColumn(null, argument), nullable));
						if (i < genericArguments.Length - 1)
							builder.Append(",");
					}
					builder.Append(">");
				}
				else if (lang == "F#")
				{
					if (type.Name.StartsWith("Tuple", StringComparison.OrdinalIgnoreCase))
					{
						// F# tuples use product syntax: Tuple<int,string> becomes "(int *
						// string)". Nullable is forced to false, so elements are never wrapped in
						// Nullable<>.
						builder.Append("(");
						Type[] genericArguments = type.GetGenericArguments();
						for (int i = 0; i < genericArguments.Length; i++)
						{
							Type argument = genericArguments[i];
							builder.Append(GetColumnTypeName(lang, new DataColumn(null, argument), false));
							if (i < genericArguments.Length - 1)
								builder.Append(" * ");
						}
						builder.Append(")");
					}
					else
					{
						builder.Append(genericName + "<");
						Type[] genericArguments = type.GetGenericArguments();
						for (int i = 0; i < genericArguments.Length; i++)
						{
							Type argument = genericArguments[i];
							builder.Append(GetColumnTypeName(lang, new DataColumn(null, argument), nullable));
							if (i < genericArguments.Length - 1)
								builder.Append(",");
						}
						builder.Append(">");
					}
				}
				else if (lang == "VB.NET")
				{
					// VB.NET generic syntax, for example "IEnumerable(Of Integer?)" with nullable
					// on.
					builder.Append(genericName + "(Of ");
					Type[] genericArguments = type.GetGenericArguments();
					for (int i = 0; i < genericArguments.Length; i++)
					{
						Type argument = genericArguments[i];
						builder.Append(GetColumnTypeName(lang, new DataColumn(null, argument), nullable));
						if (i < genericArguments.Length - 1)
							builder.Append(", ");
					}
					builder.Append(")");
				}
			}
			return builder.ToString();
		}
		/// <summary>
		/// Builds the full class text for dt's columns in the order the table holds them. tableName
		/// is used both as the class name and in the Table attribute, and each ColumnName is used
		/// verbatim as a property name. annotateData adds the DataAnnotations.Schema import plus
		/// Table and Column attributes; nullable is passed through to the type mapping. Lines end
		/// in "\n".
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
					var typeName = GetColumnTypeName(lang, dataColumn, nullable);
					if (annotateData)
						str.Append("\t\t[Column(\"" + columnName + "\")]\n");
					else
						str.Append("\n");
					str.Append("\t\tpublic " + typeName + " " + columnName);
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
					var typeName = GetColumnTypeName(lang, dataColumn, nullable);
					if (annotateData)
						str.Append("    [<Column(\"" + columnName + "\")>]\n");
					else
						str.Append("    \n");
					// F# `member val` needs an initial value, so each property starts at
					// Unchecked.defaultof of its own type.
					str.Append("    member val " + columnName + " : " + typeName + " = Unchecked.defaultof<" + typeName + ">");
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
					var typeName = GetColumnTypeName(lang, dataColumn, nullable);
					if (annotateData)
						str.Append("\t\t<Column(\"" + columnName + "\")>\n");
					else
						str.Append("\n");
					str.Append("\t\tPublic Property " + columnName + " As " + typeName + "\n");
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
