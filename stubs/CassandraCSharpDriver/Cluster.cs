// A plain stand-in for the Cassandra driver that SqlDynamite's CassandraMetadataFinder calls: only
// those members. No Cassandra server can be had here and the stand-in speaks no CQL protocol:
// connecting opens a TCP connection to the contact point, and fails as the driver does when none
// answers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;

namespace Cassandra
{
    public class Cluster
    {
        private readonly string _host;
        private readonly int _port;

        private Cluster(string host, int port)
        {
            _host = host;
            _port = port;
        }

        public static Builder Builder()
        {
            return new Builder();
        }

        internal static Cluster Create(string host, int port)
        {
            return new Cluster(host, port);
        }

        public ISession Connect(string keyspace)
        {
            try
            {
                using (var client = new TcpClient())
                    client.Connect(_host, _port);
            }
            catch (SocketException e)
            {
                throw new NoHostAvailableException("All hosts tried for query failed (tried " + _host + ":" + _port + ": " + e.Message + ")");
            }
            throw new NoHostAvailableException("All hosts tried for query failed (tried " + _host + ":" + _port + ": this stand-in of the driver speaks no CQL)");
        }
    }

    public class Builder
    {
        private string _host;
        private int _port = 9042;

        public Builder AddContactPoint(string address)
        {
            _host = address;
            return this;
        }

        public Builder WithPort(int port)
        {
            _port = port;
            return this;
        }

        public Builder WithCredentials(string username, string password)
        {
            return this;
        }

        public Cluster Build()
        {
            return Cluster.Create(_host, _port);
        }
    }

    public interface ISession : IDisposable
    {
        RowSet Execute(IStatement statement);
    }

    public interface IStatement
    {
    }

    public class SimpleStatement : IStatement
    {
        public SimpleStatement(string query, params object[] values)
        {
        }
    }

    /// <summary>
    /// The rows of a statement; the stand-in never has any, since it never connects.
    /// </summary>
    public class RowSet : IEnumerable<Row>
    {
        public IEnumerator<Row> GetEnumerator()
        {
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public abstract class Row
    {
        public abstract T GetValue<T>(string name);
    }

    public class NoHostAvailableException : Exception
    {
        public NoHostAvailableException(string message) : base(message)
        {
        }
    }
}
