namespace Sap.Data.UltraLite
{
    /// <summary>
    /// Indicates the type of stream (protocol) used to connect to the server (MobiLink).
    /// </summary>
    public enum ULStreamType : short
    {
        /// <summary>
        /// TCP-IP stream (protocol) used to connect to the server.
        /// </summary>
        TCPIP = 0,
        /// <summary>
        /// HTTP stream (protocol) used to connect to the server.
        /// </summary>
        HTTP = 1,
        /// <summary>
        /// HTTPS stream (protocol) used to connect to the server.
        /// </summary>
        HTTPS = 2,
        /// <summary>
        /// TLS stream (protocol) used to connect to the server.
        /// </summary>
        TLS = 3
    };
}
