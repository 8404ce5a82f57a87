using System;
using System.Linq;
using DatabaseScripting;
using Microsoft.FSharp.Collections;
using MongoDB.Bson;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// No MongoDB server runs here: the connection goes as far as the driver gets on this
    /// machine, and the closures that the finder joins run on documents the test builds.
    /// </summary>
    public class MongoDbTests
    {
        [Fact]
        public void ConnectionStringAndAServerThatIsNotThere()
        {
            var finder = ConfigWindow.CreateMetadataFinder("MongoDb");
            Assert.IsType<MongoDbMetadataFinder>(finder);
            Assert.Equal("mongodb://me:p%40ss@127.0.0.1:27017/shop", finder.MakeConnectionString("", "127.0.0.1:27017", "shop", "me", "p@ss", false, ConnectionType.NET));
            Assert.Equal("mongodb://cluster0.example.mongodb.net/shop?ssl=true", finder.MakeConnectionString("", "cluster0.example.mongodb.net", "shop", "", "", false, ConnectionType.NET));
            var ex = Assert.ThrowsAny<TimeoutException>(() => finder.EstablishConnection("mongodb://127.0.0.1:27017/shop", ConnectionType.NET, "shop"));
            Assert.Contains("selecting a server", ex.Message);
        }

        [Fact]
        public void ClosuresDescribeDocumentsFunctionsAndIndexKeys()
        {
            var document = new BsonDocument { { "_id", 1 }, { "address", new BsonDocument { { "city", "Oslo" }, { "geo", new BsonDocument("lat", 1.5) } } }, { "tags", new BsonArray { "a" } } };
            var names = ListModule.OfSeq(document.Names);
            Assert.Equal(new[] { "_id : Int32", "address : Document", "{", "\tcity : String", "\tgeo : Document", "\t{", "\t\tlat : Double", "\t}", "}", "tags : Array" },
                new MongoMetadata.DocumentTreeFormatter().Invoke(Tuple.Create(document, names, names.Length, 0, FSharpList<string>.Empty)));

            var functions = new[] { new BsonDocument { { "_id", "total" }, { "value", new BsonJavaScript("function (a) { return a; }") } }, new BsonDocument { { "_id", "other" }, { "value", new BsonJavaScript("x") } } };
            Assert.Equal(new[] { "function (a) { return a; }" }, SeqModule.ToList(new MongoMetadata.CollectionScriptSource("total", functions, null, 0, null)));

            var indexes = new[] { new BsonDocument { { "name", "_id_" }, { "key", new BsonDocument("_id", 1) } }, new BsonDocument { { "name", "city_geo" }, { "key", new BsonDocument { { "city", 1 }, { "geo", -1 } } } } };
            Assert.Equal(new[] { "city=1", "geo=-1" }, SeqModule.ToList(new MongoMetadata.IndexKeyElementSequence("city_geo", indexes, null, null, 0, null)));
        }
    }
}
