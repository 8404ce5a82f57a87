using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.FSharp.Collections;

// Finders that ConfigWindow.CreateMetadataFinder names and that are not written yet. Each has
// only the base's defaults, so its connection string is empty and the connection dialog says so;
// a finder moves to its own file when it is written.
namespace SqlDynamite.Common
{
    public class VerticaMetadataFinder : MetadataFinder
    {
    }

    public class InformixMetadataFinder : MetadataFinder
    {
    }

    public class Db2MetadataFinder : MetadataFinder
    {
    }

    public class IngresMetadataFinder : MetadataFinder
    {
    }

    public class SapHanaMetadataFinder : MetadataFinder
    {
    }

    public class SybaseAdvantageMetadataFinder : MetadataFinder
    {
    }

    public class SybaseAnywhereMetadataFinder : MetadataFinder
    {
    }

    public class SybaseMetadataFinder : MetadataFinder
    {
    }

    public class OracleMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// The net service names that a tnsnames.ora file defines, in file order: each entry
        /// starts a line with its name and an equals sign.
        /// </summary>
        public static FSharpList<string> GetDatabases(string tnsnamesPath)
        {
            return ListModule.OfSeq(File.ReadAllLines(tnsnamesPath.Trim())
                .Select(line => Regex.Match(line, @"^([A-Za-z][\w.\-]*)\s*="))
                .Where(match => match.Success)
                .Select(match => match.Groups[1].Value));
        }
    }
}
