/*
 * Opens an ADOMD connection to Analysis Services and searches and scripts the cubes, dimensions
 * and measures it reports in its schema rowsets. EstablishConnection has to run first, because
 * every rowset read goes through the connection and catalog it stores. FindByName reads the cube,
 * dimension and measure rowsets for the kinds asked for, and labels dimensions and measures "cube
 * : name". GetTextColumns splits those labels again to find the matching rows. Compose and
 * GetTextColumns build their script text from rowset rows and not from their DataTable arguments.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the cubes, dimensions and measures of an Analysis Services database through the
    /// server's schema rowsets. A cube is listed as a TABLE ("cube"), a dimension as a VIEW and a
    /// measure as a COMPUTED_COLUMN (both "cube : name").
    /// </summary>
    [Serializable]
    public class SsasMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// Serialization leaves this field out, so after deserialization it stays null until
        /// EstablishConnection runs again.
        /// </summary>
        [NonSerialized]
        private AdomdConnection _adomd;

        /// <summary>
        /// Set from the database argument. When it is null or empty, rowsets are read with no
        /// catalog restriction.
        /// </summary>
        private string _catalog;

        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            // A null server or database becomes an empty string, so the builder always holds both
            // keys.
            var builder = new DbConnectionStringBuilder { { "Data Source", server ?? "" }, { "Catalog", database ?? "" } };
            // With SSPI, the user and password are not written at all.
            if (sspi)
                builder["Integrated Security"] = "SSPI";
            else
            {
                builder["User ID"] = user ?? "";
                builder["Password"] = password ?? "";
            }
            return builder.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            // The connection is stored before Open, so if Open throws, _adomd holds an unopened
            // connection and _catalog keeps its old value.
            _adomd = new AdomdConnection(connectionString);
            _adomd.Open();
            _catalog = database;
        }

        /// <summary>
        /// A schema rowset of the connected database.
        /// </summary>
        protected virtual DataTable SchemaRowset(string name)
        {
            var restrictions = new AdomdRestrictionCollection();
            // The catalog list is left unrestricted so GetDatabaseList can see every database, not
            // just the connected one.
            if (!string.IsNullOrEmpty(_catalog) && name != "DBSCHEMA_CATALOGS")
                restrictions.Add("CATALOG_NAME", _catalog);
            // The rowset comes back as the first table of the returned DataSet.
            return _adomd.GetSchemaDataSet(name, restrictions).Tables[0];
        }

        private IEnumerable<DataRow> Rows(string rowset)
        {
            return SchemaRowset(rowset).Rows.Cast<DataRow>();
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            return ListModule.OfSeq(Rows("DBSCHEMA_CATALOGS").Select(r => r["CATALOG_NAME"].ToString()));
        }

        public override FSharpList<Tuple<string, ObjectType, string>> FindByName(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            // Matching is a substring test through IndexOf. An empty search matches every row,
            // because IndexOf of an empty string returns 0.
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var found = new List<Tuple<string, ObjectType>>();
            // Each kind reads its own rowset only when asked for, so results come cubes first,
            // then dimensions, then measures.
            if (types.Contains(ObjectType.TABLE))
                found.AddRange(Rows("MDSCHEMA_CUBES").Where(r => r["CUBE_NAME"].ToString().IndexOf(search, comparison) >= 0).Select(r => Tuple.Create(r["CUBE_NAME"].ToString(), ObjectType.TABLE)));
            // The dimension name is matched on its own but labelled with its cube, for example
            // "Sales : Date", which GetTextColumns splits back.
            if (types.Contains(ObjectType.VIEW))
                found.AddRange(Rows("MDSCHEMA_DIMENSIONS").Where(r => r["DIMENSION_NAME"].ToString().IndexOf(search, comparison) >= 0).Select(r => Tuple.Create(r["CUBE_NAME"] + " : " + r["DIMENSION_NAME"], ObjectType.VIEW)));
            if (types.Contains(ObjectType.COMPUTED_COLUMN))
                found.AddRange(Rows("MDSCHEMA_MEASURES").Where(r => r["MEASURE_NAME"].ToString().IndexOf(search, comparison) >= 0).Select(r => Tuple.Create(r["CUBE_NAME"] + " : " + r["MEASURE_NAME"], ObjectType.COMPUTED_COLUMN)));
            // Every result carries the stored catalog as its third item.
            return ListModule.OfSeq(found.Select(f => Tuple.Create(f.Item1, f.Item2, _catalog)));
        }

        /// <summary>
        /// A cube: its dimensions and measures.
        /// </summary>
        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // Rows are matched on an exact, case-sensitive cube name. For cube "Sales" with
            // dimension "Date" and measure "Amount", the result is "CUBE [Sales]\n\tDIMENSION
            // [Date]\n\tMEASURE [Amount]", with all dimensions before all measures.
            IEnumerable<string> dimensions = Rows("MDSCHEMA_DIMENSIONS").Where(r => r["CUBE_NAME"].ToString() == tablename).Select(r => "\n\tDIMENSION [" + r["DIMENSION_NAME"] + "]");
            IEnumerable<string> measures = Rows("MDSCHEMA_MEASURES").Where(r => r["CUBE_NAME"].ToString() == tablename).Select(r => "\n\tMEASURE [" + r["MEASURE_NAME"] + "]");
            return "CUBE [" + tablename + "]" + string.Concat(dimensions) + string.Concat(measures);
        }

        /// <summary>
        /// Maps MEASURE_AGGREGATOR codes to names. A code that is not in the map is written as its
        /// number.
        /// </summary>
        private static readonly Dictionary<int, string> Aggregators = new Dictionary<int, string> { { 1, "SUM" }, { 2, "COUNT" }, { 3, "MIN" }, { 4, "MAX" }, { 5, "AVG" }, { 8, "DISTINCT COUNT" } };

        /// <summary>
        /// A dimension: its hierarchies; a measure: its MDX expression, or its aggregation.
        /// </summary>
        public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
        {
            // Splits at the first " : " into at most two parts, so a name that itself holds " : "
            // stays whole. The input must contain the separator, as FindByName writes it, or
            // parts[1] throws.
            string[] parts = name.Split(new[] { " : " }, 2, StringSplitOptions.None);
            // "Sales : Date" becomes "DIMENSION [Sales].[Date]", followed by a "\n\tHIERARCHY
            // [name]" line for each hierarchy whose DIMENSION_UNIQUE_NAME equals "[Date]". The
            // result is always a one-item list.
            if (objtype.IsView)
                return ListModule.OfSeq(new[] { "DIMENSION [" + parts[0] + "].[" + parts[1] + "]" + string.Concat(Rows("MDSCHEMA_HIERARCHIES")
                    .Where(r => r["CUBE_NAME"].ToString() == parts[0] && r["DIMENSION_UNIQUE_NAME"].ToString() == "[" + parts[1] + "]").Select(r => "\n\tHIERARCHY [" + r["HIERARCHY_NAME"] + "]")) });
            // Every kind other than a view is read as a measure, giving one string per matching
            // row. A non-empty string EXPRESSION gives a CREATE MEMBER statement. Otherwise,
            // including when EXPRESSION is DBNull, the measure is scripted by its aggregation:
            // code 1 gives "MEASURE [Amount] AGGREGATE SUM;", and an unmapped code such as 7 gives
            // "AGGREGATE 7;".
            return ListModule.OfSeq(Rows("MDSCHEMA_MEASURES").Where(r => r["CUBE_NAME"].ToString() == parts[0] && r["MEASURE_NAME"].ToString() == parts[1]).Select(r =>
                r["EXPRESSION"] is string expression && expression.Length > 0
                    ? "CREATE MEMBER [" + parts[0] + "].[Measures].[" + parts[1] + "] AS " + expression + ";"
                    : "MEASURE [" + parts[1] + "] AGGREGATE " + (Aggregators.TryGetValue(Convert.ToInt32(r["MEASURE_AGGREGATOR"]), out string aggregator) ? aggregator : r["MEASURE_AGGREGATOR"].ToString()) + ";"));
        }
    }
}
