// A plain stand-in for the Neo4j driver that SqlDynamite's Neo4jMetadataFinder calls: only those
// members. No Neo4j server can be had here and the stand-in speaks no Bolt: running a statement
// opens a TCP connection to the server, and fails as the driver does when none answers.
using System;
using System.Net.Sockets;

namespace Neo4j.Driver.V1
{
    public interface IAuthToken
    {
    }

    public static class AuthTokens
    {
        public static IAuthToken Basic(string username, string password)
        {
            return new BasicToken();
        }

        private class BasicToken : IAuthToken
        {
        }
    }

    public interface IDriver : IDisposable
    {
        ISession Session();
    }

    public interface ISession : IDisposable
    {
        IStatementResult Run(string statement);
    }

    public static class GraphDatabase
    {
        public static IDriver Driver(string uri, IAuthToken authToken)
        {
            return new BoltDriver(new Uri(uri));
        }

        private class BoltDriver : IDriver, ISession
        {
            private readonly Uri _uri;

            public BoltDriver(Uri uri)
            {
                _uri = uri;
            }

            public ISession Session()
            {
                return this;
            }

            public IStatementResult Run(string statement)
            {
                try
                {
                    using (var client = new TcpClient())
                        client.Connect(_uri.Host, _uri.Port < 0 ? 7687 : _uri.Port);
                }
                catch (SocketException e)
                {
                    throw new ServiceUnavailableException("Connection with the server breaks due to SocketException: " + e.Message, e);
                }
                throw new ServiceUnavailableException("This stand-in of the driver speaks no Bolt to " + _uri.Authority, null);
            }

            public void Dispose()
            {
            }
        }
    }

    public class ServiceUnavailableException : Exception
    {
        public ServiceUnavailableException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
