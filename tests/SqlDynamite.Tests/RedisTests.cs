/*
 * Integration tests against a Redis server, where keys stand in for tables. The lazy Finder first
 * uses StackExchange.Redis to delete and rewrite six keys of different Redis types in database 3.
 * It then closes that connection and connects a finder to the same database. Name searches return
 * keys as TABLE, with the database number as Item3. GetDefinition returns the Redis command that
 * would recreate each key.
 */
using System;
using System.Linq;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using StackExchange.Redis;
using Xunit;
using ConnectionType = SqlDynamite.Common.ConnectionType;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// Runs against the Redis server that .ci/run starts, in its database 3; REDIS_HOST points
    /// elsewhere.
    /// </summary>
    public class RedisTests
    {
        /// <summary>
        /// The host is stored without a port; callers append ":6379".
        /// </summary>
        static readonly string Host = Environment.GetEnvironmentVariable("REDIS_HOST") ?? "127.0.0.1";

        static MetadataFinder Connect(string server)
        {
            var finder = ConfigWindow.CreateMetadataFinder("Redis");
            // Database "3" goes both into the connection string and into EstablishConnection. User
            // and password are empty.
            finder.EstablishConnection(finder.MakeConnectionString("", server, "3", "", "", false, ConnectionType.NET), ConnectionType.NET, "3");
            return finder;
        }

        static readonly Lazy<MetadataFinder> Finder = new Lazy<MetadataFinder>(() =>
        {
            // The seeding connection is disposed before the finder connects.
            using (var redis = ConnectionMultiplexer.Connect(Host + ":6379"))
            {
                var db = redis.GetDatabase(3);
                // Deleting the keys first lets reruns start from the same content. Without it,
                // ListRightPush and SetAdd would add to values left from earlier runs.
                db.KeyDelete(new RedisKey[] { "dyn:greeting", "dyn:customer:1", "dyn:orders", "dyn:tags", "dyn:scores", "dyn*odd" });
                db.StringSet("dyn:greeting", "say \"hi\"");
                db.HashSet("dyn:customer:1", new[] { new HashEntry("email", "a@example.com") });
                // Pushing o2 and then o1 to the right keeps that order, and the RPUSH script
                // repeats it.
                db.ListRightPush("dyn:orders", new RedisValue[] { "o2", "o1" });
                // The members are added as b, a, but the SADD script lists them as a, b.
                db.SetAdd("dyn:tags", new RedisValue[] { "b", "a" });
                db.SortedSetAdd("dyn:scores", new[] { new SortedSetEntry("low", 1.5), new SortedSetEntry("high", 10) });
                // The '*' in this key name lets the search below show how the name text treats a
                // glob character.
                db.StringSet("dyn*odd", "x");
            }
            return Connect(Host + ":6379");
        });

        static FSharpList<ObjectType> All => ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.VIEW });

        [Fact]
        public void NameSearchFindsKeysAndShowsTheirContent()
        {
            var finder = Finder.Value;
            // Results come sorted by name, and "dyn*odd" is first because '*' sorts before ':'.
            // Upper-case "DYN" matches with false.
            Assert.Equal(new[] { "dyn*odd", "dyn:customer:1", "dyn:greeting", "dyn:orders", "dyn:scores", "dyn:tags" }, finder.FindByName("DYN", All, false).Select(f => f.Item1));
            Assert.All(finder.FindByName("dyn", All, false), f => Assert.Equal(Tuple.Create(ObjectType.TABLE, "3"), Tuple.Create(f.Item2, f.Item3)));
            Assert.Empty(finder.FindByName("DYN", All, true));
            // If '*' acted as a wildcard, "n*o" would also match dyn:orders, dyn:scores and
            // dyn:customer:1. Only dyn*odd is returned, so the text is taken literally.
            Assert.Equal(new[] { "dyn*odd" }, finder.FindByName("n*o", All, true).Select(f => f.Item1));
            // Only TABLE yields keys: VIEW alone finds nothing, and body and column searches are
            // always empty here.
            Assert.Empty(finder.FindByName("dyn", ListModule.OfSeq(new[] { ObjectType.VIEW }), false));
            Assert.Empty(finder.FindByBody("dyn", All, false));
            Assert.Empty(finder.FindByColumn("email", false));

            // Double quotes inside the value are escaped with backslashes in the SET script.
            Assert.Equal("SET \"dyn:greeting\" \"say \\\"hi\\\"\"", finder.GetDefinition("dyn:greeting", ObjectType.TABLE));
            Assert.Equal("HSET \"dyn:customer:1\" \"email\" \"a@example.com\"", finder.GetDefinition("dyn:customer:1", ObjectType.TABLE));
            Assert.Equal("RPUSH \"dyn:orders\" \"o2\" \"o1\"", finder.GetDefinition("dyn:orders", ObjectType.TABLE));
            Assert.Equal("SADD \"dyn:tags\" \"a\" \"b\"", finder.GetDefinition("dyn:tags", ObjectType.TABLE));
            // Members are listed by ascending score, and 1.5 and 10 are written without trailing
            // zeros.
            Assert.Equal("ZADD \"dyn:scores\" 1.5 \"low\" 10 \"high\"", finder.GetDefinition("dyn:scores", ObjectType.TABLE));
        }

        [Fact]
        public void DatabaseListAWrongPortAndAzure()
        {
            // The database list is the sixteen numbers from 0 to 15, as strings.
            Assert.Equal(Enumerable.Range(0, 16).Select(n => n.ToString()), Finder.Value.GetDatabaseList("Databases"));
            // Port 1 refuses the connection, and the client library's "It was not possible to
            // connect" message comes through.
            Assert.Contains("It was not possible to connect", Assert.ThrowsAny<Exception>(() => Connect(Host + ":1")).Message);
            // The Azure variant appends port 6380, ssl=True and abortConnect=False, and passes the
            // password argument through unchanged.
            Assert.Equal("shop.redis.cache.windows.net:6380,ssl=True,abortConnect=False,password=key=",
                ConfigWindow.CreateMetadataFinder("Azure Redis Cache").MakeConnectionString("", "shop.redis.cache.windows.net", "", "", "key=", false, ConnectionType.NET));
        }
    }
}
