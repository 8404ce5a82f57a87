/*
 * Exposes the SQL dialects' colouring word lists as strings, each read from a resource embedded in
 * the program under the same name as its property.
 */
using System.IO;
using System.Reflection;

namespace SqlDynamiteX.Properties
{
	/// <summary>
	/// The word lists the syntax colouring loads for each SQL dialect: one word a line, shipped as
	/// the text files under Resources/ and embedded in the program.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// The name must match a manifest resource name exactly; an unknown name gives a null
		/// stream, on which the StreamReader constructor throws ArgumentNullException.
		/// </summary>
		static string Read (string name)
		{
			using (var stream = Assembly.GetExecutingAssembly ().GetManifestResourceStream (name))
			using (var reader = new StreamReader (stream))
				return reader.ReadToEnd ();
		}

		/// <summary>
		/// Each property reads its resource again on every access; nothing is cached, so each
		/// access opens the stream anew.
		/// </summary>
		internal static string ansi_keywords => Read ("ansi_keywords");
		internal static string ansi_functions => Read ("ansi_functions");
		internal static string ansi_types => Read ("ansi_types");
		internal static string transact_keywords => Read ("transact_keywords");
		internal static string transact_functions => Read ("transact_functions");
		internal static string transact_types => Read ("transact_types");
		internal static string watcom_keywords => Read ("watcom_keywords");
		internal static string watcom_functions => Read ("watcom_functions");
		internal static string watcom_types => Read ("watcom_types");
		internal static string psql_keywords => Read ("psql_keywords");
		internal static string psql_functions => Read ("psql_functions");
		internal static string psql_types => Read ("psql_types");
		internal static string db2_keywords => Read ("db2_keywords");
		internal static string db2_functions => Read ("db2_functions");
		internal static string db2_types => Read ("db2_types");
		internal static string mysql_keywords => Read ("mysql_keywords");
		internal static string mysql_functions => Read ("mysql_functions");
		internal static string mysql_types => Read ("mysql_types");
		/// <summary>
		/// Every dialect has three lists in the same pattern: keywords, functions and types, as
		/// with ansi_keywords, ansi_functions and ansi_types.
		/// </summary>
		internal static string pl_keywords => Read ("pl_keywords");
		internal static string pl_functions => Read ("pl_functions");
		internal static string pl_types => Read ("pl_types");
	}
}
