/*
 * Tests the helpers in SqlDynamite.Util. Profiles are saved in an XML file through insert, select,
 * default, rename, delete and load calls, and the test runs them one after another in order.
 * Classes are generated from a DataTable for C#, F# and VB.NET, and a JSON string is indented.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using SqlDynamite.Util;
using Xunit;

namespace SqlDynamite.Tests
{
    public class UtilTests
    {
        [Fact]
        public void ProfilesRoundTripThroughTheFile()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                // The file is new, so the first insert is expected to create it. The profile name
                // is stored separately from ServerInfo.Name.
                XmlUtil.InsertConfig(file, "one", new ServerInfo("PostgreSQL", "", "localhost", "db", "me", "pw", "False", ".NET", "one"));
                XmlUtil.InsertConfig(file, "two", new ServerInfo("MySQL", "", "host2", "db2", "you", "pw2", "True", "ODBC", "two"));
                var one = XmlUtil.SelectConfig(file, "one");
                Assert.Equal(new[] { "PostgreSQL", "localhost", "db", "me", "pw", "False", ".NET", "one" },
                    new[] { one.ServerType, one.Server, one.Database, one.User, one.Password, one.SSPI, one.ConnectionType, one.Name });

                // Marks "two" as the default. The rename below is expected to keep that mark.
                XmlUtil.MakeDefaultConfig(file, "two");
                XmlUtil.UpdateConfig(file, "two", "renamed", new ServerInfo("MySQL", "", "host3", "db3", "you", "pw2", "True", "ODBC", "renamed"));
                // After the rename, the old name must give null instead of throwing.
                Assert.Null(XmlUtil.SelectConfig(file, "two"));
                Assert.Equal("host3", XmlUtil.SelectConfig(file, "renamed").Server);
                // The list form returns each name with its default flag, in file order.
                Assert.Equal(new[] { Tuple.Create("one", false), Tuple.Create("renamed", true) }, XmlUtil.SelectConfig(file).ToArray());

                XmlUtil.DeleteConfig(file, "one");
                Assert.Equal(new[] { "renamed" }, XmlUtil.LoadConfig(file).Select(i => i.Name).ToArray());
            }
            finally
            {
                // Removes the temp file even if an assertion above fails.
                File.Delete(file);
            }
        }

        /// <summary>
        /// Id disallows nulls, so nullable output can only change Price; Name checks the column
        /// attribute.
        /// </summary>
        static DataTable Table()
        {
            var table = new DataTable();
            table.Columns.Add("Id", typeof(int)).AllowDBNull = false;
            table.Columns.Add("Price", typeof(decimal));
            table.Columns.Add("Name", typeof(string));
            return table;
        }

        /// <summary>
        /// The nullable flag is expected to change only Price. The trailing "\n" in the VB cases
        /// checks that no "?" follows on that line.
        /// </summary>
        [Theory]
        [InlineData("C#", false, "public int Id { get; set; }", "public decimal Price { get; set; }")]
        [InlineData("C#", true, "public int Id { get; set; }", "public decimal? Price { get; set; }")]
        [InlineData("F#", false, "member val Id : int = Unchecked.defaultof<int>", "member val Price : decimal = Unchecked.defaultof<decimal>")]
        [InlineData("F#", true, "member val Id : int = Unchecked.defaultof<int>", "member val Price : Nullable<decimal> = ")]
        [InlineData("VB.NET", false, "Public Property Id As Integer", "Public Property Price As Decimal\n")]
        [InlineData("VB.NET", true, "Public Property Id As Integer\n", "Public Property Price As Decimal?")]
        public void GenerateClassWritesEachColumnInTheLanguage(string lang, bool nullable, string id, string price)
        {
            // The generated code has to contain the class name and a Column("Name") attribute for
            // every language.
            var code = ClassGenerator.GenerateClass(lang, true, "Shop", "Item", Table(), nullable);
            Assert.Contains(id, code);
            Assert.Contains(price, code);
            Assert.Contains("Item", code);
            Assert.Contains("Column(\"Name\")", code);
        }

        [Fact]
        public void FormatJsonIndentsByNestingAndLeavesStringsAlone()
        {
            // Output uses CRLF line breaks and a tab per nesting level, plus a tab after the
            // colon. The comma, brace and escaped quote inside the string literal are left as they
            // are.
            Assert.Equal("{\r\n\t\"a\":\t[\r\n\t\t1,\r\n\t\t\"x,{\\\"\"\r\n\t]\r\n}",
                DataUtil.FormatJson("{\"a\":[1,\"x,{\\\"\"]}"));
        }
    }
}
