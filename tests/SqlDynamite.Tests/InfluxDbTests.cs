using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// Runs against the InfluxDB server that .ci/run starts, in a database dynamite_test that the
    /// test fills; INFLUX_HOST points elsewhere.
    /// </summary>
    public class InfluxDbTests
    {
        static readonly string Host = Environment.GetEnvironmentVariable("INFLUX_HOST") ?? "127.0.0.1";

        static MetadataFinder Connect(string server)
        {
            var finder = ConfigWindow.CreateMetadataFinder("InfluxDb");
            finder.EstablishConnection(finder.MakeConnectionString("", server, "dynamite_test", "", "", false, ConnectionType.NET), ConnectionType.NET, "dynamite_test");
            return finder;
        }

        static readonly Lazy<MetadataFinder> Finder = new Lazy<MetadataFinder>(() =>
        {
            using (var http = new HttpClient { BaseAddress = new Uri("http://" + Host + ":8086/") })
            {
                http.PostAsync("query", new FormUrlEncodedContent(new[] { new System.Collections.Generic.KeyValuePair<string, string>("q", "DROP DATABASE dynamite_test; CREATE DATABASE dynamite_test") })).Result.EnsureSuccessStatusCode();
                http.PostAsync("write?db=dynamite_test", new StringContent("dyn_cpu,host=a,region=north load=1\ndyn_cpu,host=b load=2\ndyn\\,disk,host=a used=3\nother,host=a x=1", Encoding.UTF8)).Result.EnsureSuccessStatusCode();
            }
            return Connect(Host);
        });

        static FSharpList<ObjectType> All => ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.VIEW });

        [Fact]
        public void NameSearchFindsMeasurementsAndShowsTheirSeries()
        {
            var finder = Finder.Value;
            Assert.Equal(new[] { Tuple.Create("dyn,disk", ObjectType.TABLE, "dynamite_test"), Tuple.Create("dyn_cpu", ObjectType.TABLE, "dynamite_test") }, finder.FindByName("DYN", All, false));
            Assert.Empty(finder.FindByName("DYN", All, true));
            Assert.Empty(finder.FindByName("dyn", ListModule.OfSeq(new[] { ObjectType.VIEW }), false));
            Assert.Empty(finder.FindByBody("dyn", All, false));
            Assert.Empty(finder.FindByColumn("host", false));
            Assert.Equal("dyn_cpu,host=a,region=north" + Environment.NewLine + "dyn_cpu,host=b" + Environment.NewLine, finder.GetDefinition("dyn_cpu", ObjectType.TABLE));
            Assert.Equal("dyn\\,disk,host=a" + Environment.NewLine, finder.GetDefinition("dyn,disk", ObjectType.TABLE));
        }

        [Fact]
        public void DatabaseListAndAWrongPort()
        {
            Assert.Contains("dynamite_test", Finder.Value.GetDatabaseList("Databases"));
            Assert.ThrowsAny<Exception>(() => Connect(Host + ":1"));
        }
    }
}
