// Finders that ConfigWindow.CreateMetadataFinder names and that are not written yet. Each has
// only the base's defaults, so its connection string is empty and the connection dialog says so;
// a finder moves to its own file when it is written.
namespace SqlDynamite.Common
{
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
}
