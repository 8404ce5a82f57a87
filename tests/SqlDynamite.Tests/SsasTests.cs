/*
 * Checks the Analysis Services finder without a server. A subclass serves schema rowsets built in
 * memory, and the test compares cube, dimension and measure search hits and their scripts. The
 * other test checks the connection string and expects AdomdConnectionException for an address
 * where nothing answers. Each rowset must be added before the search or script that reads it,
 * because reading a rowset that was never added throws from the dictionary indexer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.AnalysisServices.AdomdClient;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// No Analysis Services server runs here and its client is a stand-in: the search and the
    /// scripts run on schema rowsets the test builds, and connecting fails as no server answers.
    /// </summary>
    public class SsasTests
    {
        /// <summary>
        /// Replaces SchemaRowset so that each rowset name returns the table added for it.
        /// </summary>
        class Rowsets : SsasMetadataFinder
        {
            public readonly Dictionary<string, DataTable> Tables = new Dictionary<string, DataTable>();

            /// <summary>
            /// Builds a table with object-typed columns and the given rows. Adding the same rowset
            /// name again replaces the earlier table.
            /// </summary>
            public void Add(string rowset, string[] columns, params object[][] rows)
            {
                var table = new DataTable();
                foreach (var column in columns)
                    table.Columns.Add(column, typeof(object));
                foreach (var row in rows)
                    table.Rows.Add(row);
                Tables[rowset] = table;
            }

            protected override DataTable SchemaRowset(string name) => Tables[name];
        }

        [Fact]
        public void FindsCubesDimensionsAndMeasuresAndScriptsThem()
        {
            var finder = new Rowsets();
            finder.Add("MDSCHEMA_CUBES", new[] { "CUBE_NAME" }, new object[] { "Sales" }, new object[] { "Stock" });
            finder.Add("MDSCHEMA_DIMENSIONS", new[] { "CUBE_NAME", "DIMENSION_NAME" }, new object[] { "Sales", "Customer" }, new object[] { "Sales", "Date" });
            // "Sales Amount" has no EXPRESSION and aggregator 1. "Margin" has an expression and
            // aggregator 127.
            finder.Add("MDSCHEMA_MEASURES", new[] { "CUBE_NAME", "MEASURE_NAME", "EXPRESSION", "MEASURE_AGGREGATOR" },
                new object[] { "Sales", "Sales Amount", DBNull.Value, 1 }, new object[] { "Sales", "Margin", "[Measures].[Sales Amount] - [Measures].[Cost]", 127 });
            finder.Add("MDSCHEMA_HIERARCHIES", new[] { "CUBE_NAME", "DIMENSION_UNIQUE_NAME", "HIERARCHY_NAME" }, new object[] { "Sales", "[Customer]", "Geography" }, new object[] { "Sales", "[Date]", "Calendar" });
            var all = ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.VIEW, ObjectType.COMPUTED_COLUMN });

            // Hits are named "cube : member". "SALES" matches the cube Sales and the measure
            // "Sales Amount", and "cus" matches the Customer dimension. "Margin" and the dimension
            // "Date" match neither text.
            Assert.Equal(new[] { Tuple.Create("Sales", ObjectType.TABLE), Tuple.Create("Sales : Sales Amount", ObjectType.COMPUTED_COLUMN), Tuple.Create("Sales : Customer", ObjectType.VIEW) },
                finder.FindByName("SALES", all, false).Concat(finder.FindByName("cus", all, false)).Select(f => Tuple.Create(f.Item1, f.Item2)));
            // A case-sensitive "SALES" is expected to match nothing, since the names are written
            // "Sales".
            Assert.Empty(finder.FindByName("SALES", all, true));
            // The cube script lists dimensions before measures, each in row order, on tab-indented
            // lines.
            Assert.Equal("CUBE [Sales]\n\tDIMENSION [Customer]\n\tDIMENSION [Date]\n\tMEASURE [Sales Amount]\n\tMEASURE [Margin]", finder.GetDefinition("Sales", ObjectType.TABLE));
            Assert.Equal("DIMENSION [Sales].[Customer]\n\tHIERARCHY [Geography]", finder.GetDefinition("Sales : Customer", ObjectType.VIEW));
            // A measure without an expression is expected to be written as an aggregate, here SUM
            // for aggregator 1.
            Assert.Equal("MEASURE [Sales Amount] AGGREGATE SUM;", finder.GetDefinition("Sales : Sales Amount", ObjectType.COMPUTED_COLUMN));
            // A measure with an expression is written as a calculated member that holds the
            // expression unchanged.
            Assert.Equal("CREATE MEMBER [Sales].[Measures].[Margin] AS [Measures].[Sales Amount] - [Measures].[Cost];", finder.GetDefinition("Sales : Margin", ObjectType.COMPUTED_COLUMN));
        }

        [Fact]
        public void ConnectionStringAndAServerThatIsNotThere()
        {
            var finder = ConfigWindow.CreateMetadataFinder("SQL Analysis Services");
            Assert.Equal("Data Source=127.0.0.1:1;Catalog=Sales;User ID=me;Password=secret", finder.MakeConnectionString("", "127.0.0.1:1", "Sales", "me", "secret", false, ConnectionType.NET));
            // This call passes true for sspi and an empty user. The message must name the address
            // that failed.
            Assert.Contains("A connection cannot be made to 127.0.0.1:1", Assert.Throws<AdomdConnectionException>(() =>
                finder.EstablishConnection(finder.MakeConnectionString("", "127.0.0.1:1", "Sales", "", "", true, ConnectionType.NET), ConnectionType.NET, "Sales")).Message);
        }
    }
}
