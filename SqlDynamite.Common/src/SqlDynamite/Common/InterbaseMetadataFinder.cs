using System;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Interbase keeps the same rdb$ catalog as Firebird, and Firebird's provider speaks to it.
    /// </summary>
    [Serializable]
    public class InterbaseMetadataFinder : FirebirdMetadataFinder
    {
    }
}
