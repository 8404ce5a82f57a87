// A small working replacement for the InfluxDB 1.x client that SqlDynamite's InfluxDB finder and
// its closures call: only the members they use. It sends real requests to the server's /ping and
// /query endpoints and turns the JSON answers into the result types below.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Threading.Tasks;
using Vibrant.InfluxDB.Client.Rows;

namespace Vibrant.InfluxDB.Client
{
    /// <summary>
    /// A connection to the HTTP API of an InfluxDB 1.x server.
    /// </summary>
    public class InfluxClient : IDisposable
    {
        internal readonly HttpClient Http;

        public InfluxClient(Uri endpoint, string username, string password)
        {
            Http = new HttpClient { BaseAddress = endpoint };
            if (!string.IsNullOrEmpty(username))
                Http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(username + ":" + password)));
        }

        public void Dispose()
        {
            Http.Dispose();
        }

        /// <summary>
        /// Runs one InfluxQL statement on db (none for server-wide statements) and reads its
        /// first result; a server error is an InfluxException.
        /// </summary>
        internal async Task<InfluxResult<TRow>> QueryAsync<TRow>(string db, string query, Func<string, TRow> row)
        {
            var form = new Dictionary<string, string> { { "q", query } };
            if (db != null)
                form["db"] = db;
            using (HttpResponseMessage response = await Http.PostAsync("query", new FormUrlEncodedContent(form)).ConfigureAwait(false))
            {
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                QueryResponse answer = null;
                try
                {
                    answer = (QueryResponse)new DataContractJsonSerializer(typeof(QueryResponse)).ReadObject(new MemoryStream(body));
                }
                catch (SerializationException)
                {
                }
                string error = answer?.Error ?? answer?.Results?.FirstOrDefault()?.Error;
                if (error != null || !response.IsSuccessStatusCode)
                    throw new InfluxException(error ?? (int)response.StatusCode + " " + response.ReasonPhrase);
                var result = new InfluxResult<TRow>();
                foreach (SeriesResponse series in answer?.Results?.FirstOrDefault()?.Series ?? new List<SeriesResponse>())
                    result.Series.Add(new InfluxSeries<TRow> { Name = series.Name, Rows = (series.Values ?? new List<List<string>>()).Select(v => row(v[0])).ToList() });
                return result;
            }
        }

        [DataContract]
        private class QueryResponse
        {
            [DataMember(Name = "results")] public List<StatementResponse> Results;
            [DataMember(Name = "error")] public string Error;
        }

        [DataContract]
        private class StatementResponse
        {
            [DataMember(Name = "series")] public List<SeriesResponse> Series;
            [DataMember(Name = "error")] public string Error;
        }

        [DataContract]
        private class SeriesResponse
        {
            [DataMember(Name = "name")] public string Name;
            [DataMember(Name = "values")] public List<List<string>> Values;
        }
    }

    public static class InfluxClientExtensions
    {
        /// <summary>
        /// Asks the server whether it is up; an unreachable server or an error status throws.
        /// </summary>
        public static async Task<InfluxPingResult> PingAsync(this InfluxClient client)
        {
            using (HttpResponseMessage response = await client.Http.GetAsync("ping").ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                    throw new InfluxException((int)response.StatusCode + " " + response.ReasonPhrase);
                return new InfluxPingResult { Version = response.Headers.TryGetValues("X-Influxdb-Version", out IEnumerable<string> version) ? version.First() : null };
            }
        }

        public static Task<InfluxResult<DatabaseRow>> ShowDatabasesAsync(this InfluxClient client)
        {
            return client.QueryAsync(null, "SHOW DATABASES", name => new DatabaseRow { Name = name });
        }

        /// <summary>
        /// The series keys of db, of one measurement where measurementName is given.
        /// </summary>
        public static Task<InfluxResult<ShowSeriesRow>> ShowSeriesAsync(this InfluxClient client, string db, string measurementName)
        {
            string from = measurementName == null ? "" : " FROM \"" + measurementName.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            return client.QueryAsync(db, "SHOW SERIES" + from, key => new ShowSeriesRow { Key = key });
        }
    }

    public class InfluxPingResult
    {
        public string Version { get; set; }
    }

    public class InfluxResult<TRow>
    {
        public List<InfluxSeries<TRow>> Series { get; } = new List<InfluxSeries<TRow>>();
    }

    public class InfluxSeries<TRow>
    {
        public string Name { get; set; }
        public List<TRow> Rows { get; set; }
    }

    public class InfluxException : Exception
    {
        public InfluxException(string message) : base(message)
        {
        }
    }
}

namespace Vibrant.InfluxDB.Client.Rows
{
    public class DatabaseRow
    {
        public string Name { get; set; }
    }

    public class ShowSeriesRow
    {
        public string Key { get; set; }
    }
}
