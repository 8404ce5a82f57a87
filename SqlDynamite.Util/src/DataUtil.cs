/*
 * Lists installed ODBC driver names and pretty-prints JSON text. GetOdbcDrivers picks a source by
 * operating system: the Windows registry, read through reflection in LoadRegistryDrivers, or
 * odbcinst.ini files parsed by LoadUnixDrivers. FormatJson is independent of the driver lookup and
 * reformats JSON text character by character.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace SqlDynamite.Util
{
	public static class DataUtil
	{
		/// <summary>
		/// Returns null on platforms matching none of the branches, and on Windows when the
		/// registry path is missing.
		/// </summary>
		public static IEnumerable<string> GetOdbcDrivers()
		{
			IEnumerable<string> drivers = null;
			PlatformID platform = Environment.OSVersion.Platform;
			string username = Environment.UserName;
			if (platform == PlatformID.Win32NT)
				drivers = LoadRegistryDrivers(Type.GetType("Microsoft.Win32.RegistryView").GetField((IntPtr.Size == 8) ? "Registry64" : "Registry32").GetValue(null));
			else if ((platform == PlatformID.Unix && Environment.OSVersion.Version.Major >= 8) || platform == PlatformID.MacOSX)
				drivers = LoadUnixDrivers("/Library/ODBC/odbcinst.ini").Concat(LoadUnixDrivers("/Users/" + username + "/Library/ODBC/odbcinst.ini")).Distinct();
			else if (platform == PlatformID.Unix && Environment.OSVersion.Version.Major <= 7)
				drivers = LoadUnixDrivers("/etc/odbcinst.ini").Concat(LoadUnixDrivers("/home/" + username + "/.odbcinst.ini")).Distinct();
			return drivers;
		}
		/// <summary>
		/// Walks HKLM\Software\ODBC\ODBCINST.INI\ODBC Drivers, opening each level read-only (the
		/// false argument), and returns null as soon as any level is absent.
		/// </summary>
		private static IEnumerable<string> LoadRegistryDrivers(object registryView)
		{
			IEnumerable<string> drivers = null;
			object localMachine = Type.GetType("Microsoft.Win32.RegistryHive").GetField("LocalMachine").GetValue(null);
			Type[] types = new[]{Type.GetType("Microsoft.Win32.RegistryHive"), Type.GetType("Microsoft.Win32.RegistryView")};
			object baseKey = Type.GetType("Microsoft.Win32.RegistryKey").GetMethod("OpenBaseKey", types).Invoke(null, new object[]{localMachine, registryView});
			object key = baseKey.GetType().GetMethod("OpenSubKey", new[]{typeof(string)}).Invoke(baseKey, new object[]{"Software"});
			if (key != null)
			{
				key = key.GetType().GetMethod("OpenSubKey", new[]{typeof(string), typeof(bool)}).Invoke(key, new object[]{"ODBC", false});
				if (key != null)
				{
					key = key.GetType().GetMethod("OpenSubKey", new[]{typeof(string), typeof(bool)}).Invoke(key, new object[]{"ODBCINST.INI", false});
					if (key != null)
					{
						key = key.GetType().GetMethod("OpenSubKey", new[]{typeof(string), typeof(bool)}).Invoke(key, new object[]{"ODBC Drivers", false});
						if (key != null)
						{
							// Drops names containing "(*." and any containing "foxpro" in any
							// letter case.
							drivers = (key.GetType().GetMethod("GetValueNames").Invoke(key, null) as string[]).Where(name => !name.Contains("(*.") && !name.ToLower().Contains("foxpro"));
							key.GetType().GetMethod("Close").Invoke(baseKey, null);
						}
					}
				}
			}
			return drivers;
		}
		/// <summary>
		/// Each line that starts with "[" and ends with "]" is a section header naming a driver,
		/// except the two fixed sections listed. For example, "[PostgreSQL]" yields "PostgreSQL".
		/// Indented headers do not match. A missing file yields an empty sequence.
		/// </summary>
		private static IEnumerable<string> LoadUnixDrivers(string fileName)
		{
			if (File.Exists(fileName))
			{
				var drivers = new List<string>();
				string[] lines = File.ReadAllLines(fileName);
				string[] excluded = new[]{"[ODBC Drivers]", "[ODBC Connection Pooling]"};
				foreach (string line in lines)
				{
					if (line.StartsWith("[", StringComparison.OrdinalIgnoreCase) && line.EndsWith("]", StringComparison.OrdinalIgnoreCase))
					{
						if (!excluded.Contains(line))
							drivers.Add(line.TrimStart(new[]{'['}).TrimEnd(new[]{']'}));
					}
				}
				return drivers;
			}
			return new string[]{};
		}
		/// <summary>
		/// Inserts line breaks and tab indentation outside string literals, and keeps all other
		/// characters, including existing whitespace. For example, {"a":1} becomes "{", a CRLF, a
		/// tab, "\"a\":", a tab, "1", a CRLF and "}". A closer with no matching opener drives tabs
		/// below zero, and StringBuilder.Append then throws ArgumentOutOfRangeException.
		/// </summary>
		public static string FormatJson(string jsonString)
		{
			var builder = new StringBuilder();
			bool escaped = false;
			bool quoted = false;
			int tabs = 0;
			foreach (var ch in jsonString)
			{
				// The character after a backslash is copied unchanged, so an escaped quote does
				// not toggle quoted.
				if (escaped)
				{
					escaped = false;
					builder.Append(ch);
				}
				else if (ch == '\\')
				{
					escaped = true;
					builder.Append(ch);
				}
				else if (ch == '\"')
				{
					quoted = !quoted;
					builder.Append(ch);
				}
				else if (!quoted)
				{
					if (ch == ',')
					{
						builder.Append(ch);
						builder.Append("\r\n");
						builder.Append('\t', tabs);
					}
					else if (ch == '[' || ch == '{')
					{
						builder.Append(ch);
						builder.Append("\r\n");
						builder.Append('\t', ++tabs);
					}
					else if (ch == ']' || ch == '}')
					{
						// A closer first breaks the line and drops one indent level, so it lines
						// up with its opener.
						builder.Append("\r\n");
						builder.Append('\t', --tabs);
						builder.Append(ch);
					}
					else if (ch == ':')
					{
						builder.Append(ch);
						builder.Append('\t');
					}
					else
						builder.Append(ch);
				}
				else
					builder.Append(ch);
			}
			return builder.ToString();
		}
	}
}
