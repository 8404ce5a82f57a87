/*
 * Looks up MongoDB databases, collections, stored functions kept in system.js, and indexes, and
 * renders them as brace-wrapped text. EstablishConnection must run first, because every other
 * method reads the connection string from _connection. Objects are named by " : "-joined paths,
 * database first. FindByName builds these paths, and Compose, GetTextColumns and
 * GetIndexDefinition split them again. Each of those three opens its own MongoClient and passes
 * raw BSON to F# formatter or sequence types, then joins the strings those types produce.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Collections;
using MongoDB.Driver;
using MongoDB.Bson;
using App.DataAccess;
using static DatabaseScripting.MongoMetadata;
namespace SqlDynamite.Common
{
  [Serializable]
  [CompilationMapping(SourceConstructFlags.ObjectType)]
  public class MongoDbMetadataFinder : MetadataFinder
  {
    public override FSharpList<string> GetDatabaseList(string scname)
    {
      var builder = new MongoUrl(this._connection.ConnectionString);
      var databaseName = builder.DatabaseName;

      var cs = _connection.ConnectionString.Contains("mongodb.net") && !string.Equals(databaseName, null)
               ? _connection.ConnectionString.Replace("/" + databaseName + "?ssl=true", "?ssl=true")
               : _connection.ConnectionString;

      var client = new MongoClient(cs);
      var cursor = client.ListDatabaseNames();
      // Only the cursor's first batch of names is returned, and an empty result throws instead of
      // returning an empty list.
      if (cursor.MoveNext())
      {
        var databases = cursor.Current;
        return ListModule.OfSeq(databases);
      }

      throw new Exception("Databases do not exist in the selected cluster");
    }

    public override string Compose(string tablename, DataTable fields, DataTable keys, DataTable checks)
    {
      var builder = new MongoUrl(this._connection.ConnectionString);
      var databaseName = builder.DatabaseName;

      var cs = _connection.ConnectionString.Contains("mongodb.net") && !string.Equals(databaseName, null)
               ? _connection.ConnectionString.Replace("/" + databaseName + "?ssl=true", "?ssl=true")
               : _connection.ConnectionString;

      var client = new MongoClient(cs);
      // tablename "shop : orders" splits into "shop" and "orders". A name without the " : "
      // separator throws IndexOutOfRangeException on element 1.
      var dbName = tablename.Split(new string[] { " : " }, StringSplitOptions.RemoveEmptyEntries)[0];
      var collectionName = tablename.Split(new string[] { " : " }, StringSplitOptions.RemoveEmptyEntries)[1];
      var database = client.GetDatabase(dbName);
      var collection = database.GetCollection<BsonDocument>(collectionName);

      var details = new BsonDocument();
      var filter = new BsonDocumentFilterDefinition<BsonDocument>(details);
      FSharpFunc<Tuple<BsonDocument, FSharpList<string>, int, int, FSharpList<string>>, FSharpList<string>> composer = 
        new DocumentTreeFormatter();

      // An empty filter with Limit(1) fetches any one document, so the layout shown is inferred
      // from a single sample document.
      var data = collection.Find(filter).Limit(1).ToCursor();
      data.MoveNext();
      var datum = ListModule.OfSeq(data.Current);
      // The formatter is seeded with the document, its field names, the field count, 0, and an
      // empty accumulator. An empty collection yields no tags, giving "{\n\t\n}".
      var taglist = datum.Length > 0
                    ? composer.Invoke(Tuple.Create(datum[0], ListModule.OfSeq(datum[0].Names), ListModule.OfSeq(datum[0].Names).Length, 0, FSharpList<string>.Empty))
                    : FSharpList<string>.Empty;

      // The tags are joined one per tab-indented line inside braces, and then the "Document," and
      // "{," sequences are collapsed to "Document" and "{".
      return string.Concat("{" + "\n\t" + string.Join(",\n\t", taglist), "\n}").Replace("Document,", "Document").Replace("{,", "{");
    }

    public override FSharpList<string> GetTextColumns(string name, ObjectType objtype)
    {
      if (objtype.IsProcedure)
      {
        var builder = new MongoUrl(this._connection.ConnectionString);
        var databaseName = builder.DatabaseName;

        var cs = _connection.ConnectionString.Contains("mongodb.net") && !string.Equals(databaseName, null)
                 ? _connection.ConnectionString.Replace("/" + databaseName + "?ssl=true", "?ssl=true")
                 : _connection.ConnectionString;

        var client = new MongoClient(cs);
        var dbName = name.Split(new string[] { " : " }, StringSplitOptions.RemoveEmptyEntries)[0];
        var functionName = name.Split(new string[] { " : " }, StringSplitOptions.RemoveEmptyEntries)[1];
        var database = client.GetDatabase(dbName);
        // Stored functions are documents in the database's system.js collection.
        // CollectionScriptSource picks the one named functionName from the first batch of
        // documents.
        var collection = database.GetCollection<BsonDocument>("system.js");

        var details = new BsonDocument();
        var filter = new BsonDocumentFilterDefinition<BsonDocument>(details);

        using (var cursor = collection.Find(filter).ToCursor())
        {
          cursor.MoveNext();
          var datum = cursor.Current;
          return SeqModule.ToList<string>(new CollectionScriptSource(functionName, datum, null, 0, null));
        }
      }
      else if (objtype.IsTable)
        return FSharpList<string>.Cons(this.Compose(name, null, null, null), FSharpList<string>.Empty);
      else
        return FSharpList<string>.Empty;
    }

    public override string GetIndexDefinition(string constraintName)
    {
      var builder = new MongoUrl(this._connection.ConnectionString);
      var databaseName = builder.DatabaseName;

      var cs = _connection.ConnectionString.Contains("mongodb.net") && !string.Equals(databaseName, null)
               ? _connection.ConnectionString.Replace("/" + databaseName + "?ssl=true", "?ssl=true")
               : _connection.ConnectionString;

      var client = new MongoClient(cs);
      var dbName = constraintName.Split(new string[] { " : " }, StringSplitOptions.RemoveEmptyEntries)[0];
      var collectionName = constraintName.Split(new string[] { " : " }, StringSplitOptions.RemoveEmptyEntries)[1];
      // constraintName "shop : orders : idx_a" yields database "shop", collection "orders" and
      // index "idx_a". Fewer than three parts throws.
      var indexName = constraintName.Split(new string[] { " : " }, StringSplitOptions.RemoveEmptyEntries)[2];

      var database = client.GetDatabase(dbName);
      var collection = database.GetCollection<object>(collectionName);
      var indexCursor = collection.Indexes.List();

      // Only the first batch of index documents is searched for indexName.
      indexCursor.MoveNext();
      var data = indexCursor.Current;

      var definitions = SeqModule.ToList<string>(new IndexKeyElementSequence(indexName, data, null, null, 0, null));

      return string.Concat("{" + "\n\t" + string.Join(",\n\t", definitions), "\n}");
    }

    /// <summary>
    /// A mongodb:// URL: the user and password when given, the server, the database, and TLS for
    /// a hosted cluster (mongodb.net).
    /// </summary>
    public override string MakeConnectionString(string driver, string server, string database, string user, string password, bool sspi, ConnectionType connectionType)
    {
      // The user and password are URL-escaped, and the credentials part is left out when user is
      // null or empty. For example, user "a b" with a null password gives "a%20b:@".
      string credentials = string.IsNullOrEmpty(user) ? "" : Uri.EscapeDataString(user) + ":" + Uri.EscapeDataString(password ?? "") + "@";
      return "mongodb://" + credentials + server + "/" + database + ((server ?? "").Contains("mongodb.net") ? "?ssl=true" : "");
    }

    public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
    {
      // The new connection replaces any earlier one, and every other method reads its connection
      // string.
      _connection = new MongoDbConnection(connectionString);
      _connection.Open();
    }

    /// <summary>
    /// The collections ("database : collection"), stored functions ("database : function") and
    /// indexes ("database : collection : index") whose name holds search, in the URL's database or,
    /// where it names none, in every database.
    /// </summary>
    public override FSharpList<Tuple<string, ObjectType, string>> FindByName(string search, FSharpList<ObjectType> types, bool caseSensitive)
    {
      var client = new MongoClient(_connection.ConnectionString);
      // Matching is a substring test: "ord" finds "orders". When caseSensitive is false, case is
      // ignored using ordinal rules.
      var comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
      var found = new List<Tuple<string, ObjectType, string>>();
      // If the connection names a database, only that database is searched. Otherwise the search
      // covers the list from GetDatabaseList.
      foreach (var databaseName in _connection.Database != null ? ListModule.OfSeq(new[] { _connection.Database }) : GetDatabaseList(null))
      {
        var database = client.GetDatabase(databaseName);
        foreach (var collection in database.ListCollectionNames().ToList())
        {
          if (types.Contains(ObjectType.TABLE) && collection.IndexOf(search, comparison) >= 0)
            found.Add(Tuple.Create(databaseName + " : " + collection, ObjectType.TABLE, databaseName));
          // Every index of every collection is listed, and each is matched on its "name" field.
          // This happens even when the collection name itself did not match.
          if (types.Contains(ObjectType.INDEX))
            foreach (var index in database.GetCollection<BsonDocument>(collection).Indexes.List().ToList())
              if (index.GetValue("name").ToString().IndexOf(search, comparison) >= 0)
                found.Add(Tuple.Create(databaseName + " : " + collection + " : " + index.GetValue("name"), ObjectType.INDEX, databaseName));
        }
        // Functions are checked once per database, not once per collection, and are matched on
        // their _id in system.js.
        if (types.Contains(ObjectType.PROCEDURE))
          foreach (var function in database.GetCollection<BsonDocument>("system.js").Find(new BsonDocument()).ToList())
            if (function.GetValue("_id").ToString().IndexOf(search, comparison) >= 0)
              found.Add(Tuple.Create(databaseName + " : " + function.GetValue("_id"), ObjectType.PROCEDURE, databaseName));
      }
      return ListModule.OfSeq(found);
    }
  }
}
