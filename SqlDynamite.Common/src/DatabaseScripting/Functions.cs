/*
 * Supplies F# function objects and lazy sequences that gather object names from a relational
 * DataTable, an InfluxDB server and a Neo4j result. The DataTable builders take a count and an
 * accumulator and prepend rows from the last index down, so the list comes out in table order.
 * Each Influx async function wraps a client call as an F# Async whose result type is what
 * DatabaseNameSequence or SeriesKeySequence reads. The Neo4j sequences read the desc field of each
 * record. Each sequence steps through states held in pc: 0 before the first step, 2 while the
 * inner enumerator yields, and 3 once it is finished and disposed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.FSharp.Collections;
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Microsoft.FSharp.Core.CompilerServices;
using Neo4j.Driver.V1;
using Vibrant.InfluxDB.Client;
using Vibrant.InfluxDB.Client.Rows;

namespace DatabaseScripting
{
  internal static class DatabaseNameLists
  {
    [Serializable]
    internal sealed class TrimmedColumnListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable dbs;

      internal TrimmedColumnListBuilder(DataTable dbs)
      {
        this.dbs = dbs;
      }

      /// <summary>
      /// Rows are walked from n-1 down to 0, and each trimmed first column is prepended, so n = 3
      /// gives rows 0, 1, 2 in order ahead of acc.
      /// </summary>
      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          string name = dbs.Rows[n - 1][0].ToString().Trim();
          acc = FSharpList<string>.Cons(name, acc);
          n = n - 1;
        }
        return acc;
      }
    }

    [Serializable]
    internal sealed class NewlineColumnListBuilder : OptimizedClosures.FSharpFunc<int, FSharpList<string>, FSharpList<string>>
    {
      public DataTable tbl;

      internal NewlineColumnListBuilder(DataTable tbl)
      {
        this.tbl = tbl;
      }

      public override FSharpList<string> Invoke(int n, FSharpList<string> acc)
      {
        while (n > 0)
        {
          // Environment.NewLine is appended and nothing is trimmed, so joining the list with an
          // empty separator puts one name per line.
          string line = tbl.Rows[n - 1][0].ToString() + Environment.NewLine;
          acc = FSharpList<string>.Cons(line, acc);
          n = n - 1;
        }
        return acc;
      }
    }
  }

  internal static class InfluxQueries
  {
    [Serializable]
    internal sealed class ShowDatabasesAsyncFunc : FSharpFunc<Unit, FSharpAsync<InfluxResult<DatabaseRow>>>
    {
      public InfluxClient client;
      public FSharpAsyncBuilder AsyncBuilder;

      internal ShowDatabasesAsyncFunc(InfluxClient client, FSharpAsyncBuilder asyncBuilder)
      {
        this.client = client;
        AsyncBuilder = asyncBuilder;
      }

      /// <summary>
      /// The ShowDatabasesAsync call, and so its Task, is made when Invoke runs; AwaitTask only
      /// adapts that Task into an F# Async.
      /// </summary>
      public override FSharpAsync<InfluxResult<DatabaseRow>> Invoke(Unit unitVar)
      {
        return FSharpAsync.AwaitTask(InfluxClientExtensions.ShowDatabasesAsync(client));
      }
    }

    [Serializable]
    internal sealed class DatabaseNameSequence : GeneratedSequenceBase<string>
    {
      public InfluxResult<DatabaseRow> dbs;
      public IEnumerator<DatabaseRow> @enum;
      /// <summary>
      /// Holds the step state: 0 before the first GenerateNext, 2 while rows remain, and 3 after
      /// the enumerator is disposed.
      /// </summary>
      public int pc;
      public string current;

      public DatabaseNameSequence(InfluxResult<DatabaseRow> dbs, IEnumerator<DatabaseRow> @enum, int pc, string current)
      {
        this.dbs = dbs;
        this.@enum = @enum;
        this.pc = pc;
        this.current = current;
      }

      public override int GenerateNext(ref IEnumerable<string> next)
      {
        // Any state other than 1, 2 or 3 starts enumeration, and a fresh instance has 0. Only the
        // rows of the first series are read, so the result must hold at least one series.
        if (pc != 1 && pc != 2 && pc != 3)
        {
          IEnumerable<DatabaseRow> rows = dbs.Series[0].Rows;
          @enum = rows.GetEnumerator();
          pc = 2;
        }
        // Returning 1 tells the base class that a value is ready in current, which it reads
        // through LastGenerated.
        if (pc == 2 && @enum.MoveNext())
        {
          DatabaseRow e = @enum.Current;
          current = e.Name;
          return 1;
        }
        // Control reaches this point at the end of the rows or on a call after finishing. The
        // enumerator is disposed only once, and the return of 0 signals that the sequence is done.
        if (pc != 3)
        {
          pc = 3;
          @enum?.Dispose();
          @enum = null;
        }
        current = null;
        return 0;
      }

      /// <summary>
      /// Once pc is 3, Close does nothing. pc is set to 3 before Dispose, so if Dispose throws, the
      /// sequence still stays finished and the caught exception is rethrown afterwards.
      /// </summary>
      public override void Close()
      {
        if (pc == 3)
        {
          return;
        }
        Exception error = null;
        try
        {
          if (pc != 0)
          {
            pc = 3;
            @enum?.Dispose();
          }
          pc = 3;
          current = null;
        }
        catch (Exception ex)
        {
          error = ex;
        }
        if (error != null)
        {
          throw error;
        }
      }

      /// <summary>
      /// This is true only mid-enumeration, when an enumerator may be open and Close has work to
      /// do.
      /// </summary>
      public override bool CheckClose
      {
        get { return pc != 0 && pc != 3; }
      }

      public override string LastGenerated
      {
        get { return current; }
      }

      /// <summary>
      /// Each new enumeration starts from pc 0 with no enumerator and re-reads dbs instead of
      /// sharing this instance's position.
      /// </summary>
      public override IEnumerator<string> GetFreshEnumerator()
      {
        return new DatabaseNameSequence(dbs, null, 0, null);
      }
    }

    [Serializable]
    internal sealed class ShowSeriesAsyncFunc : FSharpFunc<Unit, FSharpAsync<InfluxResult<ShowSeriesRow>>>
    {
      public string name;
      public string databaseName;
      public InfluxClient client;
      public FSharpAsyncBuilder AsyncBuilder;

      internal ShowSeriesAsyncFunc(string name, string databaseName, InfluxClient client, FSharpAsyncBuilder asyncBuilder)
      {
        this.name = name;
        this.databaseName = databaseName;
        this.client = client;
        AsyncBuilder = asyncBuilder;
      }

      public override FSharpAsync<InfluxResult<ShowSeriesRow>> Invoke(Unit unitVar)
      {
        // databaseName and name are passed through to ShowSeriesAsync, and the Task is created
        // when Invoke runs.
        return FSharpAsync.AwaitTask(InfluxClientExtensions.ShowSeriesAsync(client, databaseName, name));
      }
    }

    [Serializable]
    internal sealed class SeriesKeySequence : GeneratedSequenceBase<string>
    {
      public InfluxResult<ShowSeriesRow> srs;
      public IEnumerator<ShowSeriesRow> @enum;
      public int pc;
      public string current;

      public SeriesKeySequence(InfluxResult<ShowSeriesRow> srs, IEnumerator<ShowSeriesRow> @enum, int pc, string current)
      {
        this.srs = srs;
        this.@enum = @enum;
        this.pc = pc;
        this.current = current;
      }

      /// <summary>
      /// The steps match DatabaseNameSequence over the first series, except that each yielded key
      /// gets Environment.NewLine appended, giving one key per line when the keys are concatenated.
      /// </summary>
      public override int GenerateNext(ref IEnumerable<string> next)
      {
        if (pc != 1 && pc != 2 && pc != 3)
        {
          IEnumerable<ShowSeriesRow> rows = srs.Series[0].Rows;
          @enum = rows.GetEnumerator();
          pc = 2;
        }
        if (pc == 2 && @enum.MoveNext())
        {
          ShowSeriesRow e = @enum.Current;
          current = e.Key + Environment.NewLine;
          return 1;
        }
        if (pc != 3)
        {
          pc = 3;
          @enum?.Dispose();
          @enum = null;
        }
        current = null;
        return 0;
      }

      /// <summary>
      /// Close works as it does in DatabaseNameSequence: pc reaches 3 before Dispose, and any
      /// Dispose exception is rethrown after the catch.
      /// </summary>
      public override void Close()
      {
        if (pc == 3)
        {
          return;
        }
        Exception error = null;
        try
        {
          if (pc != 0)
          {
            pc = 3;
            @enum?.Dispose();
          }
          pc = 3;
          current = null;
        }
        catch (Exception ex)
        {
          error = ex;
        }
        if (error != null)
        {
          throw error;
        }
      }

      public override bool CheckClose
      {
        get { return pc != 0 && pc != 3; }
      }

      public override string LastGenerated
      {
        get { return current; }
      }

      public override IEnumerator<string> GetFreshEnumerator()
      {
        return new SeriesKeySequence(srs, null, 0, null);
      }
    }
  }

  internal static class Neo4jSchemaQueries
  {
    [Serializable]
    internal sealed class ConstraintDescriptionSequence : GeneratedSequenceBase<string>
    {
      public IStatementResult constraints;
      public IEnumerator<IRecord> @enum;
      public int pc;
      public string current;

      public ConstraintDescriptionSequence(IStatementResult constraints, IEnumerator<IRecord> @enum, int pc, string current)
      {
        this.constraints = constraints;
        this.@enum = @enum;
        this.pc = pc;
        this.current = current;
      }

      public override int GenerateNext(ref IEnumerable<string> next)
      {
        if (pc != 1 && pc != 2 && pc != 3)
        {
          // The statement result itself is the record source, with no series indexing as in the
          // Influx sequences.
          IEnumerable<IRecord> records = constraints;
          @enum = records.GetEnumerator();
          pc = 2;
        }
        if (pc == 2 && @enum.MoveNext())
        {
          IRecord e = @enum.Current;
          // The desc field of each record is turned into a string before it is yielded.
          current = e["desc"].ToString();
          return 1;
        }
        if (pc != 3)
        {
          pc = 3;
          @enum?.Dispose();
          @enum = null;
        }
        current = null;
        return 0;
      }

      public override void Close()
      {
        if (pc == 3)
        {
          return;
        }
        Exception error = null;
        try
        {
          if (pc != 0)
          {
            pc = 3;
            @enum?.Dispose();
          }
          pc = 3;
          current = null;
        }
        catch (Exception ex)
        {
          error = ex;
        }
        if (error != null)
        {
          throw error;
        }
      }

      public override bool CheckClose
      {
        get { return pc != 0 && pc != 3; }
      }

      public override string LastGenerated
      {
        get { return current; }
      }

      /// <summary>
      /// A fresh enumerator starts again from pc 0 over the same statement result.
      /// </summary>
      public override IEnumerator<string> GetFreshEnumerator()
      {
        return new ConstraintDescriptionSequence(constraints, null, 0, null);
      }
    }

    [Serializable]
    internal sealed class IndexDescriptionSequence : GeneratedSequenceBase<object>
    {
      public IStatementResult indexes;
      public IEnumerator<IRecord> @enum;
      public int pc;
      public object current;

      public IndexDescriptionSequence(IStatementResult indexes, IEnumerator<IRecord> @enum, int pc, object current)
      {
        this.indexes = indexes;
        this.@enum = @enum;
        this.pc = pc;
        this.current = current;
      }

      public override int GenerateNext(ref IEnumerable<object> next)
      {
        if (pc != 1 && pc != 2 && pc != 3)
        {
          IEnumerable<IRecord> records = indexes;
          @enum = records.GetEnumerator();
          pc = 2;
        }
        if (pc == 2 && @enum.MoveNext())
        {
          IRecord e = @enum.Current;
          // Unlike the constraint sequence, the raw desc value is yielded as an object, with no
          // ToString.
          current = e["desc"];
          return 1;
        }
        if (pc != 3)
        {
          pc = 3;
          @enum?.Dispose();
          @enum = null;
        }
        current = null;
        return 0;
      }

      /// <summary>
      /// Close follows the same order as the other sequences, with pc set to 3 before Dispose.
      /// </summary>
      public override void Close()
      {
        if (pc == 3)
        {
          return;
        }
        Exception error = null;
        try
        {
          if (pc != 0)
          {
            pc = 3;
            @enum?.Dispose();
          }
          pc = 3;
          current = null;
        }
        catch (Exception ex)
        {
          error = ex;
        }
        if (error != null)
        {
          throw error;
        }
      }

      public override bool CheckClose
      {
        get { return pc != 0 && pc != 3; }
      }

      public override object LastGenerated
      {
        get { return current; }
      }

      public override IEnumerator<object> GetFreshEnumerator()
      {
        return new IndexDescriptionSequence(indexes, null, 0, null);
      }
    }
  }
}
