// A plain stand-in for ADOMD.NET, the Analysis Services client that SqlDynamite's SsasMetadataFinder
// calls: only those members. The served package doesn't load under Mono, no Analysis Services
// server can be had here, and the stand-in speaks no XMLA: opening tries the server's port and
// fails as the client does when no server answers.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Net.Sockets;

namespace Microsoft.AnalysisServices.AdomdClient
{
    public class AdomdConnection : IDisposable
    {
        private readonly string _connectionString;

        public AdomdConnection(string connectionString)
        {
            _connectionString = connectionString;
        }

        public void Open()
        {
            var fields = new DbConnectionStringBuilder { ConnectionString = _connectionString };
            string[] hostPort = (fields.TryGetValue("Data Source", out object source) ? source.ToString() : "").Split(':');
            int port = hostPort.Length > 1 ? int.Parse(hostPort[1]) : 2383;
            try
            {
                using (var client = new TcpClient())
                    client.Connect(hostPort[0], port);
            }
            catch (SocketException e)
            {
                throw new AdomdConnectionException("A connection cannot be made to " + hostPort[0] + ":" + port + ". Ensure that the server is running. " + e.Message);
            }
            throw new AdomdConnectionException("A connection cannot be made to " + hostPort[0] + ":" + port + ": this stand-in of the client speaks no XMLA.");
        }

        /// <summary>
        /// A schema rowset; the stand-in never opens, so it has none.
        /// </summary>
        public DataSet GetSchemaDataSet(string schemaName, AdomdRestrictionCollection restrictions)
        {
            throw new InvalidOperationException("The connection is not open.");
        }

        public void Dispose()
        {
        }
    }

    public class AdomdRestrictionCollection : List<KeyValuePair<string, object>>
    {
        public void Add(string name, object value)
        {
            Add(new KeyValuePair<string, object>(name, value));
        }
    }

    public class AdomdConnectionException : Exception
    {
        public AdomdConnectionException(string message) : base(message)
        {
        }
    }
}
