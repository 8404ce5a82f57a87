using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.FSharp.Collections;
using StackExchange.Redis;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the keys of a Redis database (Redis or Azure Redis Cache) by name and shows each
    /// key's content as the commands that would write it. A key is listed as a TABLE; Redis has
    /// no bodies or columns, so those searches find nothing.
    /// </summary>
    [Serializable]
    public class RedisMetadataFinder : MetadataFinder
    {
        [NonSerialized]
        private ConnectionMultiplexer _redis;

        private int _database;

        /// <summary>
        /// The client's configuration: the server (host or host:port), TLS on port 6380 for an
        /// Azure Redis Cache host, the database chosen, and the password or Azure access key last.
        /// </summary>
        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            bool azure = (server ?? "").EndsWith(".redis.cache.windows.net", StringComparison.OrdinalIgnoreCase);
            var configuration = new StringBuilder(server);
            if (azure)
                configuration.Append(server.Contains(":") ? "" : ":6380").Append(",ssl=True,abortConnect=False");
            if (int.TryParse(database, out int number))
                configuration.Append(",defaultDatabase=").Append(number);
            if (!string.IsNullOrEmpty(password))
                configuration.Append(",password=").Append(password);
            return configuration.ToString();
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            ConfigurationOptions options = ConfigurationOptions.Parse(connectionString);
            _redis = ConnectionMultiplexer.Connect(options);
            _database = options.DefaultDatabase ?? 0;
            // Azure's connection doesn't abort when the server is out of reach; Test asks it.
            _redis.GetDatabase(_database).Ping();
        }

        private IServer Server => _redis.GetServer(_redis.GetEndPoints()[0]);

        /// <summary>
        /// The numbered databases of the server.
        /// </summary>
        public override FSharpList<string> GetDatabaseList(string scname)
        {
            return ListModule.OfSeq(Enumerable.Range(0, Server.DatabaseCount).Select(n => n.ToString()));
        }

        /// <summary>
        /// The keys whose name holds search: a key pattern with Redis's wildcards escaped, each
        /// letter matching both cases unless the search is case sensitive.
        /// </summary>
        public override FSharpList<Tuple<string, ObjectType, string>> FindByName(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            if (!types.Contains(ObjectType.TABLE))
                return FSharpList<Tuple<string, ObjectType, string>>.Empty;
            var pattern = new StringBuilder("*");
            foreach (char c in search)
            {
                if ("*?[]\\".IndexOf(c) >= 0)
                    pattern.Append('\\').Append(c);
                else if (!caseSensitive && char.ToLower(c) != char.ToUpper(c))
                    pattern.Append('[').Append(char.ToLower(c)).Append(char.ToUpper(c)).Append(']');
                else
                    pattern.Append(c);
            }
            pattern.Append('*');
            return ListModule.OfSeq(Server.Keys(_database, pattern.ToString()).Select(k => (string)k).OrderBy(k => k, StringComparer.Ordinal)
                .Select(k => Tuple.Create(k, String2ObjectType("TABLE"), _database.ToString())));
        }

        private static string Quote(RedisValue value)
        {
            return "\"" + ((string)value).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }

        /// <summary>
        /// The content of the key tablename, by its type, as the command that writes it.
        /// </summary>
        public override string Compose(string tablename, System.Data.DataTable fields, System.Data.DataTable keys, System.Data.DataTable checks)
        {
            IDatabase db = _redis.GetDatabase(_database);
            string key = Quote(tablename);
            IEnumerable<string> values;
            string command;
            switch (db.KeyType(tablename))
            {
                case RedisType.String:
                    return "SET " + key + " " + Quote(db.StringGet(tablename));
                case RedisType.Hash:
                    command = "HSET";
                    values = db.HashGetAll(tablename).Select(e => Quote(e.Name) + " " + Quote(e.Value));
                    break;
                case RedisType.List:
                    command = "RPUSH";
                    values = db.ListRange(tablename).Select(Quote);
                    break;
                case RedisType.Set:
                    command = "SADD";
                    values = db.SetMembers(tablename).Select(Quote).OrderBy(v => v, StringComparer.Ordinal);
                    break;
                case RedisType.SortedSet:
                    command = "ZADD";
                    values = db.SortedSetRangeByRankWithScores(tablename).Select(e => e.Score.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + Quote(e.Element));
                    break;
                default:
                    return "";
            }
            return command + " " + key + " " + string.Join(" ", values);
        }
    }
}
