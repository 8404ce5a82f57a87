/*
 * Lists a Neo4j graph's labels, constraints and indexes and writes their schema statements, all
 * through Cypher statements sent by Run. EstablishConnection must come first: it reads the
 * connection string that MakeConnectionString builds, creates the driver and stores the database
 * name, which FindByName returns with every match. Constraint and index descriptions come from the
 * db.constraints and db.indexes procedures through the two description sequences, and
 * ComposeSchema keeps those whose text names a given label. The description text itself serves as
 * the object's name, so GetPrimaryKeyDefinition and GetIndexDefinition only put CREATE in front of
 * it and a semicolon after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.RegularExpressions;
using DatabaseScripting;
using Microsoft.FSharp.Collections;
using Neo4j.Driver.V1;

namespace SqlDynamite.Common
{
    /// <summary>
    /// Finds the labels, constraints and indexes of a Neo4j graph. A label is listed as a TABLE,
    /// and its script is the constraints and indexes on it; a constraint is listed as a
    /// PRIMARY_KEY and an index as an INDEX, each by its description.
    /// </summary>
    [Serializable]
    public class Neo4jMetadataFinder : MetadataFinder
    {
        /// <summary>
        /// Not serialized, so a deserialized finder has no driver until EstablishConnection runs
        /// again.
        /// </summary>
        [NonSerialized]
        private IDriver _driver;

        private string _database;

        private const string Constraints = "CALL db.constraints() YIELD description RETURN description AS desc";

        private const string Indexes = "CALL db.indexes() YIELD description RETURN description AS desc";

        public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
        {
            string url = (server ?? "").Contains("://") ? server : "bolt://" + server + ((server ?? "").Contains(":") ? "" : ":7687");
            return new DbConnectionStringBuilder { { "Url", url }, { "Database", database ?? "" }, { "User", user ?? "" }, { "Password", password ?? "" } }.ConnectionString;
        }

        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            var fields = new DbConnectionStringBuilder { ConnectionString = connectionString };
            // The builder leaves out the fields that are empty.
            string Field(string key) => fields.TryGetValue(key, out object value) ? value.ToString() : "";
            _driver = GraphDatabase.Driver(Field("Url"), AuthTokens.Basic(Field("User"), Field("Password")));
            // Only labels the matches FindByName returns; Run opens its sessions without naming a
            // database.
            _database = Field("Database");
            // The driver connects on the first statement: a server that doesn't answer fails here.
            Run("RETURN 1");
        }

        /// <summary>
        /// Each statement runs in a session of its own that the using block disposes on return.
        /// </summary>
        private IStatementResult Run(string statement)
        {
            using (ISession session = _driver.Session())
                return session.Run(statement);
        }

        public override FSharpList<string> GetDatabaseList(string scname)
        {
            // One list entry per row of SHOW DATABASES, in the order the server returns them.
            return ListModule.OfSeq(Run("SHOW DATABASES YIELD name RETURN name").Select(r => r["name"].ToString()));
        }

        private IEnumerable<string> ConstraintDescriptions(IStatementResult constraints)
        {
            return new Neo4jSchemaQueries.ConstraintDescriptionSequence(constraints, null, 0, null);
        }

        private IEnumerable<string> IndexDescriptions(IStatementResult indexes)
        {
            // Unlike the constraint sequence, the index sequence's items are turned into text with
            // ToString.
            return new Neo4jSchemaQueries.IndexDescriptionSequence(indexes, null, 0, null).Select(d => d.ToString());
        }

        public override FSharpList<Tuple<string, ObjectType, string>> FindByName(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            var found = new List<Tuple<string, ObjectType>>();
            // Only these three types are queried; any other requested type adds nothing to the
            // result.
            if (types.Contains(ObjectType.TABLE))
                found.AddRange(Run("CALL db.labels() YIELD label RETURN label").Select(r => Tuple.Create(r["label"].ToString(), ObjectType.TABLE)));
            if (types.Contains(ObjectType.PRIMARY_KEY))
                found.AddRange(ConstraintDescriptions(Run(Constraints)).Select(d => Tuple.Create(d, ObjectType.PRIMARY_KEY)));
            if (types.Contains(ObjectType.INDEX))
                found.AddRange(IndexDescriptions(Run(Indexes)).Select(d => Tuple.Create(d, ObjectType.INDEX)));
            // A match is an ordinal substring test, with or without case, over labels and
            // descriptions together; an empty search matches them all, since IndexOf finds an
            // empty string at position 0.
            return ListModule.OfSeq(found.Where(f => f.Item1.IndexOf(search, comparison) >= 0).Select(f => Tuple.Create(f.Item1, f.Item2, _database)));
        }

        public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
        {
            // The field, key and check tables are not used: the script comes from the server's
            // current constraints and indexes.
            return ComposeSchema(tablename, Run(Constraints), Run(Indexes));
        }

        /// <summary>
        /// The constraints and then the indexes on a label, each as the statement that creates it.
        /// </summary>
        public string ComposeSchema(string label, IStatementResult constraints, IStatementResult indexes)
        {
            // The word boundary after the label means Person matches :Person followed by a space
            // or bracket but not :PersonAddress.
            var onLabel = new Regex(":" + Regex.Escape(label) + @"\b");
            // Constraints come before indexes, and each kept description becomes one CREATE line
            // ending in a semicolon; a label with none gives an empty string.
            return string.Join("\n", ConstraintDescriptions(constraints).Concat(IndexDescriptions(indexes)).Where(d => onLabel.IsMatch(d)).Select(d => "CREATE " + d + ";"));
        }

        public override string GetPrimaryKeyDefinition(string constraintName)
        {
            return "CREATE " + constraintName + ";";
        }

        public override string GetIndexDefinition(string constraintName)
        {
            return "CREATE " + constraintName + ";";
        }
    }
}
