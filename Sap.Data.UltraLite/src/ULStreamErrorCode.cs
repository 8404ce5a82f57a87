using System;

namespace Sap.Data.UltraLite
{
    /// <summary>
    /// Represents stream errors reported during synchronization.
    /// </summary>
    [System.CLSCompliant(false)]
    public enum ULStreamErrorCode : short
    {
        /// <summary>
        /// Represents no errors.
        /// </summary>
        NONE = 0,
        /// <summary>
        /// Indicates a communications error - parameter is missing or invalid.
        /// </summary>
        PARAMETER = 1,
        /// <summary>
        /// Indicates a communications error - a parameter cannot be converted to an unsigned 32-bit integer.
        /// </summary>
        PARAMETER_NOT_UINT32 = 2,
        /// <summary>
        /// Indicates a communications error - parameter is not a valid unsigned 32-bit integer.
        /// </summary>
        PARAMETER_NOT_UINT32_RANGE = 3,
        /// <summary>
        /// Indicates a parameter is not a valid boolean string and cannot be converted.
        /// </summary>
        PARAMETER_NOT_BOOLEAN = 4,
        /// <summary>
        /// Indicates a communications error - parameter is not a valid hexadecimal string.
        /// </summary>
        PARAMETER_NOT_HEX = 5,
        /// <summary>
        /// Indicates a communications error - out of memory.
        /// </summary>
        MEMORY_ALLOCATION = 6,
        /// <summary>
        /// Indicates a communications error - protocol stream error
        /// </summary>
        PARSE = 7,
        /// <summary>
        /// Indicates a communications error - read error
        /// </summary>
        READ = 8,
        /// <summary>
        /// Indicates a communications error - stream write error
        /// </summary>
        WRITE = 9,
        /// <summary>
        /// Indicates a communications error - flush error
        /// </summary>
        END_WRITE = 10,
        /// <summary>
        /// Indicates a communications error - end read error
        /// </summary>
        END_READ = 11,
        /// <summary>
        /// Indicates a communications error - not implemented error
        /// </summary>
        NOT_IMPLEMENTED = 12,
        /// <summary>
        /// Indicates a call would block
        /// </summary>
        WOULD_BLOCK = 13,
        /// <summary>
        /// Indicates a communications error - random number could not be generated
        /// </summary>
        GENERATE_RANDOM = 14,
        /// <summary>
        /// Indicates a communications error - random number could not be initialized
        /// </summary>
        INIT_RANDOM = 15,
        /// <summary>
        /// Indicates a communications error - random number could not be seeded
        /// </summary>
        SEED_RANDOM = 16,
        /// <summary>
        /// Indicates a communications error - random number object could not be created
        /// </summary>
        CREATE_RANDOM_OBJECT = 17,
        /// <summary>
        /// Indicates a communications error - stopping operation
        /// </summary>
        SHUTTING_DOWN = 18,
        /// <summary>
        /// Indicates a communications error - waiting for a stream to become available
        /// </summary>
        DEQUEUING_CONNECTION = 19,
        /// <summary>
        /// Indicates a security error - cannot open certificate file to get roots
        /// </summary>
        SECURE_CERTIFICATE_ROOT = 20,
        /// <summary>
        /// Indicates a security error - mismatch on company name in certificate
        /// </summary>
        SECURE_CERTIFICATE_COMPANY_NAME = 21,
        /// <summary>
        /// Indicates an error when connecting: the mobile link Server certificate is not issued by
        /// a trusted certificate authority.
        /// </summary>
        SECURE_CERTIFICATE_NOT_TRUSTED = 24,
        /// <summary>
        /// Indicates a security error - cannot create duplicate remote server context
        /// </summary>
        SECURE_DUPLICATE_CONTEXT = 25,
        /// <summary>
        /// Indicates a security error - cannot set up network stream to use encryption
        /// </summary>
        SECURE_SET_IO = 26,
        /// <summary>
        /// Indicates a security error - server certificate file not found
        /// </summary>
        SECURE_CERTIFICATE_FILE_NOT_FOUND = 33,
        /// <summary>
        /// Indicates a security error - could not read server certificate file
        /// </summary>
        SECURE_READ_CERTIFICATE = 34,
        /// <summary>
        /// Indicates a security error - could not read certificate private key
        /// </summary>
        SECURE_READ_PRIVATE_KEY = 35,
        /// <summary>
        /// Indicates a security error - cannot set private key
        /// </summary>
        SECURE_SET_PRIVATE_KEY = 36,
        /// <summary>
        /// Indicates a security error - unable to retrieve certificate expiry date
        /// </summary>
        SECURE_CERTIFICATE_EXPIRY_DATE = 37,
        /// <summary>
        /// Indicates a security error - unable to export certificate details
        /// </summary>
        SECURE_EXPORT_CERTIFICATE = 38,
        /// <summary>
        /// Indicates a security error - internal error adding certificate
        /// </summary>
        SECURE_ADD_CERTIFICATE = 39,
        /// <summary>
        /// Indicates a security error - not all trusted certificate authority files in list
        /// </summary>
        SECURE_TRUSTED_CERTIFICATE_FILE_NOT_FOUND = 40,
        /// <summary>
        /// Indicates a security error - cannot open trusted certificate authority file(s)
        /// </summary>
        SECURE_TRUSTED_CERTIFICATE_READ = 41,
        /// <summary>
        /// Indicates a security error - no certificates found.
        /// </summary>
        SECURE_CERTIFICATE_COUNT = 42,
        /// <summary>
        /// Indicates a security error - unable to create certificate
        /// </summary>
        SECURE_CREATE_CERTIFICATE = 43,
        /// <summary>
        /// Indicates a security error - unable to import PKCS12 certificate
        /// </summary>
        SECURE_IMPORT_CERTIFICATE = 44,
        /// <summary>
        /// Indicates a security error - unable to add trusted certificate
        /// </summary>
        SECURE_ADD_TRUSTED_CERTIFICATE = 48,
        /// <summary>
        /// Indicates a security error - unable to create certificate private key
        /// </summary>
        SECURE_CREATE_PRIVATE_KEY_OBJECT = 49,
        /// <summary>
        /// Indicates a security error - certificate has expired
        /// </summary>
        SECURE_CERTIFICATE_EXPIRED = 50,
        /// <summary>
        /// Indicates a security error - mismatch on unit name in certificate
        /// </summary>
        SECURE_CERTIFICATE_COMPANY_UNIT = 51,
        /// <summary>
        /// Indicates a security error - mismatch on common name in certificate
        /// </summary>
        SECURE_CERTIFICATE_COMMON_NAME = 52,
        /// <summary>
        /// Indicates a security error - error during handshake with other workstation - 
        /// cannot negotiate encryption
        /// </summary>
        SECURE_HANDSHAKE = 53,
        /// <summary>
        /// Indicates a communications error - not an HTTP Version 1.1 stream - terminating
        /// </summary>
        HTTP_VERSION = 54,
        /// <summary>
        /// Indicates a communications error - cannot resolve host name or address
        /// </summary>
        SOCKET_HOST_NAME_NOT_FOUND = 57,
        /// <summary>
        /// Indicates a communications error - cannot create TCPIP stream - socket system error
        /// </summary>
        SOCKET_CREATE_TCPIP = 58,
        /// <summary>
        /// Indicates a communications error - cannot create UDP stream - socket system error
        /// </summary>
        SOCKET_CREATE_UDP = 59,
        /// <summary>
        /// Indicates a communications error - cannot bind to a local address - socket system error
        /// </summary>
        SOCKET_BIND = 60,
        /// <summary>
        /// Indicates a communications error - stack shutdown prior to connect - socket system error
        /// </summary>
        SOCKET_CLEANUP = 61,
        /// <summary>
        /// Indicates a communications error - cannot close TCPIP stream - socket system error
        /// </summary>
        SOCKET_CLOSE = 62,
        /// <summary>
        /// Indicates a communications error - cannot connect to server - socket system error
        /// </summary>
        SOCKET_CONNECT = 63,
        /// <summary>
        /// Indicates a communications error - cannot determine the socket/port number - socket
        /// system error
        /// </summary>
        SOCKET_GET_NAME = 64,
        /// <summary>
        /// Indicates a communications error - cannot get socket options - socket system error
        /// </summary>
        SOCKET_GET_OPTION = 65,
        /// <summary>
        /// Indicates a communications error - cannot set socket options - socket system error
        /// </summary>
        SOCKET_SET_OPTION = 66,
        /// <summary>
        /// Indicates a communications error - cannot bind or listen on server - socket system error
        /// </summary>
        SOCKET_LISTEN = 67,
        /// <summary>
        /// Indicates a communications error - disconnect has failed - socket system error
        /// </summary>
        SOCKET_SHUTDOWN = 68,
        /// <summary>
        /// Indicates a communications error - select failed - socket system error
        /// </summary>
        SOCKET_SELECT = 69,
        /// <summary>
        /// Indicates a communications error - cannot initialize socket system - stack error
        /// </summary>
        SOCKET_STARTUP = 70,
        /// <summary>
        /// Indicates a communications error - cannot determine local host name
        /// </summary>
        SOCKET_LOCALHOST_NAME_NOT_FOUND = 71,
        /// <summary>
        /// Indicates a communications error - cannot resolve the IP address
        /// </summary>
        SOCKET_GET_HOST_BY_ADDR = 72,
        /// <summary>
        /// Indicates a communications error - can not load dll
        /// </summary>
        LOAD_NETWORK_LIBRARY = 73,
        /// <summary>
        /// Indicates a communicaitons error - port number is greater than 65535
        /// </summary>
        SOCKET_PORT_OUT_OF_RANGE = 74,
        /// <summary>
        /// Indicates a communications error - Windows Mobile 5.0 requires a port option to be set
        /// </summary>
        ACTSYNC_NO_PORT = 75,
        /// <summary>
        /// Indicates a communications error - Are you sure you have ActiveSync installed?
        /// </summary>
        ACTSYNC_NOT_INSTALLED = 76,
        /// <summary>
        /// Indicates a communications error - content type is not specified
        /// </summary>
        HTTP_CONTENT_TYPE_NOT_SPECIFIED = 77,
        /// <summary>
        /// Indicates a communications error - client="" has not been set
        /// </summary>
        HTTP_CLIENT_ID_NOT_SET = 78,
        /// <summary>
        /// Indicates a communications error - BufferSize must be greater than 256 and smaller 
        /// than 4194304
        /// </summary>
        HTTP_BUFFER_SIZE_OUT_OF_RANGE = 79,
        /// <summary>
        /// Indicates a communications error - stream ending before end of HTTP data
        /// </summary>
        HTTP_EXTRA_DATA_END_READ = 80,
        /// <summary>
        /// Indicates a communications error - carriage-return and line-feed expected in chunked 
        /// encoding
        /// </summary>
        HTTP_CRLF_ENCODED_MISSING = 81,
        /// <summary>
        /// Indicates a communications error - carriage-return and line-feed expected
        /// </summary>
        HTTP_CRLF_MISSING = 82,
        /// <summary>
        /// Indicates a communications error - no connection ("Connection: Keep-Alive" header is 
        /// missing)
        /// </summary>
        HTTP_NO_CONTD_CONNECTION = 83,
        /// <summary>
        /// Indicates a communications error - chunk length expected in chunked encoding
        /// </summary>
        HTTP_CHUNK_LEN_ENCODED_MISSING = 84,
        /// <summary>
        /// Indicates a communications error - bad characters in chunk length
        /// </summary>
        HTTP_CHUNK_LEN_BAD_CHARACTER = 85,
        /// <summary>
        /// Indicates a communications error - bad HTTP response
        /// </summary>
        HTTP_BAD_STATUS_CODE = 86,
        /// <summary>
        /// Indicates a communications error - unknown HTTP transfer encoding
        /// </summary>
        HTTP_UNKNOWN_TRANSFER_ENCODING = 87,
        /// <summary>
        /// Indicates a communications error - failed to parse a cookie 
        /// </summary>
        HTTP_UNABLE_TO_PARSE_COOKIE = 88,
        /// <summary>
        /// Indicates a communications error - only POST and GET are supported 
        /// </summary>
        HTTP_EXPECTED_POST = 89,
        /// <summary>
        /// Indicates a communications error - liveness timeout out of range 
        /// </summary>
        SOCKET_LIVENESS_OUT_OF_RANGE = 200,
        /// <summary>
        /// Indicates Read timed out
        /// </summary>
        READ_TIMEOUT = 201,
        /// <summary>
        /// Indicates Write timed out
        /// </summary>
        WRITE_TIMEOUT = 202,
        /// <summary>
        /// Indicates a communications error - dial-up networking is not supported
        /// </summary>
        DUN_NOT_SUPPORTED = 203,
        /// <summary>
        /// Indicates a communications error - dial-up networking dial operation failed
        /// </summary>
        DUN_DIAL_FAILED = 204,
        /// <summary>
        /// Indicates a security error - Mobile Link server certificate cannot be left 
        /// blank
        /// </summary>
        SECURE_NO_SERVER_CERTIFICATE = 205,
        /// <summary>
        /// Indicates a security error - server certificate password option
        /// ("-zp") cannot be empty when using PKCS12 file for server certificate
        /// </summary>
        SECURE_NO_SERVER_CERTIFICATE_PASSWORD = 206,
        /// <summary>
        /// Indicates a security error - certificate authority files ("-zc") cannot be left blank
        /// </summary>
        SECURE_NO_TRUSTED_ROOTS = 207,
        /// <summary>
        /// Indicates a security error - password option ("-zp") should not be 
        /// specified when not using a PKCS12 certificate
        /// </summary>
        SECURE_REDUNDANT_SERVER_CERTIFICATE_PASSWORD = 208,
        /// <summary>
        /// Indicates a communications error - client must authenticate -- server is authenticating
        /// the client
        /// </summary>
        HTTP_AUTHENTICATION_REQUIRED = 209,
        /// <summary>
        /// Indicates a communications error - proxy must authenticate -- server is forcing the proxy
        /// to authenticate the client
        /// </summary>
        HTTP_PROXY_AUTHENTICATION_REQUIRED = 210,
        /// <summary>
        /// Indicates a communications error - client is unable to authenticate -- the server
        /// attempted client authentication, but authentication failed
        /// </summary>
        HTTP_AUTHENTICATION_FAILED = 211,
        /// <summary>
        /// Indicates a communications error - client is unable to authenticate against proxy -- the
        /// server is forcing client authentication against the proxy, but authentication failed
        /// </summary>
        HTTP_PROXY_AUTHENTICATION_FAILED = 212,
        /// <summary>
        /// Indicates no userid has been provided when using basic authentication
        /// </summary>
        HTTP_NO_USERID = 213,
        /// <summary>
        /// Indicates no password has been provided when using basic authentication 
        /// </summary>
        HTTP_NO_PASSWORD = 214,
        /// <summary>
        /// Indicates the specified authentication algorithm is not supported
        /// </summary>
        HTTP_UNSUPPORTED_AUTH_ALGORITHM = 215,
        /// <summary>
        /// Indicates the HTTP headers returned from the server were unable to be parsed
        /// </summary>
        HTTP_HEADER_PARSE_ERROR = 216,
        /// <summary>
        /// Indicates the client was unable to authenticate the server
        /// </summary>
        HTTP_SERVER_AUTH_FAILED = 217,
        /// <summary>
        /// Indicates an interrupt operation (which also exits out of the calling process)
        /// </summary>
        INTERRUPTED = 218,
        /// <summary>
        /// Indicates an HTTP header contained an invalid character
        /// </summary>
        HTTP_INVALID_CHARACTER = 219,
        /// <summary>
        /// Indicates an internal error in the UltraLite communications API
        /// </summary>
        INTERNAL = 220,
        /// <summary>
        /// Indicates a failure to open the local systems certificate store
        /// </summary>
        SECURE_OPEN_SYSTEM_CERT_STORE = 221,
        /// <summary>
        /// Indicates a failure to import a certificate from the local systems certificate store
        /// </summary>
        SECURE_IMPORT_CERT_FROM_SYSTEM_STORE = 222,
        /// <summary>
        /// Indicates that the local certificate store contained no entries
        /// </summary>
        SECURE_NO_CERTS_IN_SYS_STORE = 223,
        /// <summary>
        /// Indicates a failure loading a needed library (dll)
        /// </summary>
        LOAD_LIBRARY_FAILURE = 224,
        /// <summary>
        /// Indicaties a required entry point was not found in a needed library (dll)
        /// </summary>
        LIBRARY_ENTRY_POINT_NOT_FOUND = 225,
        /// <summary>
        /// Indicates an unknown or invalid sync protocol was specified (valid protocols are 
        /// "TCPIP", "HTTP", "HTTPS")
        /// </summary>
        INVALID_SYNC_PROTOCOL = 226,
        /// <summary>
        /// Indicates an internal error where the protocol was not available
        /// </summary>
        INTERNAL_PROTOCOL_NOT_LOADED = 227,
        /// <summary>
        /// Indicates a server side error
        /// </summary>
        SERVER_ERROR = 228,
        /// <summary>
        /// Indicates a missing required option on the connection string
        /// </summary>
        MISSING_PARAMETER = 229,
        /// <summary>
        /// Indicates a failure to open a file for writing
        /// </summary>
        COULD_NOT_OPEN_FILE_FOR_WRITE = 230,
        /// <summary>
        /// Indicates a protocol error between Ultralite and the server (because both support
        /// different versions of the synchronization stream)
        /// </summary>
        PROTOCOL_ERROR = 231,
        /// <summary>
        /// Indicates an invalid compression type option supplied (either not a number or not valid)
        /// </summary>
        INVALID_COMPRESSION_TYPE = 232,
        /// <summary>
        /// Indicates a number supplied doesn't fit inside the required range (ie. ports must fit
        /// between 1 and 65535)
        /// </summary>
        VALUE_OUT_OF_RANGE = 233,
        /// <summary>
        /// Indicates the HTTP response was an unexpected HTTP request type
        /// </summary>
        UNEXPECTED_HTTP_REQUEST_TYPE = 234,
        /// <summary>
        /// Indicates the HTTP session cookie has been tampered with
        /// </summary>
        HTTP_MALFORMED_SESSION_COOKIE = 235,
        /// <summary>
        /// Indicates the HTTP state machine got into an invalid state
        /// </summary>
        HTTP_INTERNAL_HEADER_STATE = 236,
        /// <summary>
        /// Indicates the HTTP state machine got into an invalid state
        /// </summary>
        HTTP_INTERNAL_REQUEST_TYPE = 237,
        /// <summary>
        /// Indicates an error calling a library function
        /// </summary>
        INTERNAL_API = 238,
        /// <summary>
        /// Indicates an invalid TLS type was specified
        /// </summary>
        UNRECOGNIZED_TLS_TYPE = 240,
        /// <summary>
        /// Indicates the connection timed out trying to connect
        /// </summary>
        CONNECT_TIMEOUT = 241,
        /// <summary>
        /// Indicates inconsistent FIPS mode among algorithms being used.
        /// </summary>
        INCONSISTENT_FIPS = 242,
        /// <summary>
        /// Indiates that the specified "TRUSTED_CERTIFICATES" file could not be found on this machine
        /// </summary>
        INVALID_LOCAL_PATH = 243,
        /// <summary>
        /// Indicates the HTTP session key has been tampered with
        /// </summary>
        HTTP_INVALID_SESSION_KEY = 244,
        /// <summary>
        /// Indicates that an invalid network library was specified
        /// </summary>
        INVALID_NETWORK_LIBRARY = 245,
        /// <summary>
        /// Indicates that the network library version is incompatible with the component using it.
        /// </summary>
        NETWORK_LIBRARY_VERSION_MISMATCH = 248,
        /// <summary>
        /// Indicates a general, unspecified authentication failure
        /// </summary>
        AUTHENTICATION_FAILED = 249,
        /// <summary>
        /// Indicates that the UltraLite security library does not match development-side
        /// implementations.
        /// </summary>
        SACI_IMPLEMENTATION_MISMATCH = 250,
        /// <summary>
        ///Indicates that an unknown public key encryption type was passed to the network library.
        /// </summary>
        E2EE_UNKNOWN_PUBLIC_KEY_ENC_TYPE = 251,
        /// <summary>
        /// Indicates that an unexpected public key encryption type was used.
        /// </summary>
        E2EE_UNEXPECTED_PUBLIC_KEY_ENC_TYPE = 252,
        /// <summary>
        ///Indicates that the public key encoding type on the client, does not match that of the server.
        /// </summary>
        E2EE_MISMATCHED_KEYS = 253,
        /// <summary>
        /// Indicates that the server returned a private key of an unexpected type.
        /// </summary>
        E2EE_UNEXPECTED_PRIVATE_KEY_TYPE = 254,
        /// <summary>
        /// Indicates that the client failed to read the private key returned from the server.
        /// </summary>
        E2EE_READING_PRIVATE_KEY = 255,
        /// <summary>
        /// Indicates that there are no private keys in the private key file.
        /// </summary>
        E2EE_NO_PRIVATE_KEY_IN_FILE = 256,
        /// <summary>
        /// Indicates that a problem occurred while trying to decode the private key file.
        /// </summary>
        E2EE_DECODING_PRIVATE_KEY_FILE = 257,
        /// <summary>
        /// Indicates that a problem occurred attempting to read the private key file.
        /// </summary>
        E2EE_READING_PRIVATE_KEY_FILE = 258,
        /// <summary>
        /// Indicates that the password required to open the private key file is missing.
        /// </summary>
        E2EE_MISSING_PRIVATE_KEY_PASSWORD = 259,
        /// <summary>
        /// Indicates that the client is missing a private key.
        /// </summary>
        E2EE_MISSING_PRIVATE_KEY = 260,
        /// <summary>
        /// Indicates that an unexpected private key type was specified.
        /// </summary>
        E2EE_INVALID_TYPE = 261,
        /// <summary>
        /// Indicates that an error occurred in the public key encryption API.
        /// </summary>
        E2EE_PUBLIC_KEY = 263,
        /// <summary>
        /// Indicates that a problem occurred trying to open supporting files (such as a certificate file
        /// or public and private key files.
        /// </summary>
        COULD_NOT_OPEN_FILE = 264,
        /// <summary>
        /// Indicates that the server returned an unrecognized sync session id.
        /// </summary>
        HTTP_UNKNOWN_SESSION = 265,
        /// <summary>
        /// Indicates that an unexpected error occurred deep in the synchronization client.
        /// </summary>
        SACI_ERROR = 266,
        /// <summary>
        /// Indicates that the server failed to read the full HTTP headers sent by the client.
        /// </summary>
        HTTP_FAILED_READING_HEADERS = 277,
        /// <summary>
        /// Indicates that the server sent a poorly-formed HTTP request.
        /// </summary>
        HTTP_BAD_REQUEST = 278,
        /// <summary>
        /// Indicates that the connection was abandoned.
        /// </summary>
        CONNECTION_ABANDONED = 279,
        /// <summary>
        /// TCP packets were sent to the server when it was expecting an HTTP request
        /// </summary>
        TCP_INSTEAD_OF_HTTP = 280,
        /// <summary>
        /// Indicates that an encrypted packet was received incorrectly by the server
        /// </summary>
        ENCRYPTED_INSTEAD_OF_HTTP = 281,
        /// <summary>
        /// E2EE packets were sent to the server when it was expecting an HTTP request
        /// </summary>
        E2EE_INSTEAD_OF_HTTP = 282,
        /// <summary>
        /// TCP packets were sent to the server when it was expecting an encrypted request
        /// </summary>
        TCP_INSTEAD_OF_ENCR = 283,
        /// <summary>
        /// HTTP packets were sent to the server when it was expecting an encrypted request
        /// </summary>
        HTTP_INSTEAD_OF_ENCR = 284,
        /// <summary>
        /// E2EE packets were sent to the server when it expected an encrypted request
        /// </summary>
        E2EE_INSTEAD_OF_ENCR = 285,
        /// <summary>
        /// An internal connection state machine error occurred
        /// </summary>
        OUT_OF_ORDER_HTTP_REQUEST = 286,
        /// <summary>
        /// A password is required to decrypt the private key file
        /// </summary>
        BAD_PRIVATE_KEY_PASSWORD = 287,
        /// <summary>
        /// Indicates the HTTP headers from the server were too large
        /// </summary>
        HTTP_HEADERS_TOO_BIG = 288,
        /// <summary>
        /// Indicates the sync session ID has changed (shouldn't occur under normal circumstances)
        /// </summary>
        HTTP_SESSION_ID_CHANGED = 289,
        /// <summary>
        /// unable to get issuer certificate; the issuer certificate could not be found.
        /// </summary>
        PEER_VAL_UNABLE_TO_GET_ISSUER_CERT = 290,
        /// <summary>
        /// unable to decrypt certificate signature; the certificate signature could not be decrypted.
        /// </summary>
        PEER_VAL_UNABLE_TO_DECRYPT_CERT_SIGNATURE = 291,
        /// <summary>
        /// unable to decode issuer public key; the public key in the certificate SubjectPublicKeyInfo
        /// could not be read.
        /// </summary>
        PEER_VAL_UNABLE_TO_DECODE_ISSUER_PUBLIC_KEY = 292,
        /// <summary>
        /// certificate signature failure; the cert signature does not match the cert contents.
        /// </summary>
        PEER_VAL_CERT_SIGNATURE_FAILURE = 293,
        /// <summary>
        /// certificate is not yet valid;
        /// </summary>
        PEER_VAL_CERT_NOT_YET_VALID = 294,
        /// <summary>
        /// certificate has expired;
        /// </summary>
        PEER_VAL_CERT_HAS_EXPIRED = 295,
        /// <summary>
        /// format error in certificate's notBefore field.
        /// </summary>
        PEER_VAL_ERROR_IN_CERT_NOT_BEFORE_FIELD = 296,
        /// <summary>
        /// format error in certificate's notAfter field.
        /// </summary>
        PEER_VAL_ERROR_IN_CERT_NOT_AFTER_FIELD = 297,
        /// <summary>
        /// self signed certificate (at depth 0);
        /// </summary>
        PEER_VAL_DEPTH_ZERO_SELF_SIGNED_CERT = 298,
        /// <summary>
        /// self signed certificate in certificate chain;
        /// </summary>
        PEER_VAL_SELF_SIGNED_CERT_IN_CHAIN = 299,
        /// <summary>
        /// unable to get local issuer certificate;
        /// </summary>
        PEER_VAL_UNABLE_TO_GET_ISSUER_CERT_LOCALLY = 300,
        /// <summary>
        /// unable to verify the first certificate.
        /// </summary>
        PEER_VAL_UNABLE_TO_VERIFY_LEAF_SIGNATURE = 301,
        /// <summary>
        /// certificate chain too long;
        /// </summary>
        PEER_VAL_CERT_CHAIN_TOO_LONG = 302,
        /// <summary>
        /// invalid CA certificate; The basicConstraints extension does not indicare that the
        /// certificate is a CA, but it appears as the critical certificate in the chain.
        /// </summary>
        PEER_VAL_INVALID_CA = 303,
        /// <summary>
        /// path length constraint exceeded; The basicConstraints path length constraint
        /// of a CA certificate has been exceeded.
        /// </summary>
        PEER_VAL_PATH_LENGTH_EXCEEDED = 304,
        /// <summary>
        /// invalid purpose; An unsupported certificate purpose was sought.
        /// </summary>
        PEER_VAL_INVALID_PURPOSE = 305,
        /// <summary>
        /// certificate not trusted; No relevant trust settings were found
        /// </summary>
        PEER_VAL_CERT_UNTRUSTED = 306,
        /// <summary>
        /// certificate rejected; A system administrator has configured the system
        /// so that this certificate is explicitly rejected.
        /// </summary>
        PEER_VAL_CERT_REJECTED = 307,
        /// <summary>
        /// other certificate validation error; An error did not fit any of the other errors
        /// defined in the API.
        /// </summary>
        PEER_VAL_GENERAL = 308,
        /// <summary>
        /// Indicates that an error occurred trying to enable FIPS mode because the security library was not
        /// linked with FIPS-certified code.
        /// </summary>
        CANNOT_ENABLE_FIPS_MODE = 309,
        /// <summary>
        /// An unexpected error occurred while writing to a file.
        /// </summary>
        FILE_WRITE = 310,
        /// <summary>
        /// Something is wrong with the client or server software's build.  They should have been
        /// signed with a valid passport.
        /// </summary>
        INVALID_SAP_PASSPORT = 311,
        /// <summary>
        /// Indicates that E2EE was expected but unavailable.
        /// </summary>
        E2EE_REQUESTED_BUT_MISSING = 312,
        /// <summary>
        /// Indicates a network I/O error while sending or receiving a server request.
        /// </summary>
        NETWORK_IO = 313,
        /// <summary>
        /// Indicates a security error - no certificate validation parameters were supplied.
        /// </summary>
        SECURE_NO_CERTIFICATE_VALIDATION_PARAMETERS = 314,
        /// <summary>
        /// Indicates that an incompatible set of option values has been used
        /// </summary>
        INCOMPATIBLE_OPTION_VALUES = 315,
    };
}
