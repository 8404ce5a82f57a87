// A plain stand-in for the Neo4j driver's result types that SqlDynamite's Neo4j closures read
// (DatabaseScripting/Functions.cs): a statement's result is its records, a record its fields by key.
using System.Collections.Generic;

namespace Neo4j.Driver.V1
{
    public interface IRecord
    {
        object this[string key] { get; }
    }

    public interface IStatementResult : IEnumerable<IRecord>
    {
    }
}
