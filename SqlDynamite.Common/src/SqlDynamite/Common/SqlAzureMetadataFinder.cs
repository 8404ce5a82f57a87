using System;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Linq;
using Microsoft.FSharp.Collections;

namespace SqlDynamite.Common
{
    /// <summary>
    /// An Azure SQL database speaks SQL Server's catalog. It differs in what it lacks: a
    /// connection stays in the database it names (no USE), and there are no msdb jobs and no
    /// ReportServer.
    /// </summary>
    [Serializable]
    public class SqlAzureMetadataFinder : MsSqlMetadataFinder
    {
        public override void EstablishConnection(string connectionString, ConnectionType connectionType, string database)
        {
            _connection = connectionType.IsODBC ? (System.Data.Common.DbConnection)new OdbcConnection(connectionString) : new SqlConnection(connectionString);
            _connection.Open();
            int.TryParse(_connection.ServerVersion.Split('.')[0], out _serverVersion);
        }

        protected override bool ReportServerExists()
        {
            return false;
        }

        private static FSharpList<ObjectType> WithoutJobs(FSharpList<ObjectType> types)
        {
            return ListModule.OfSeq(types.Where(t => !t.IsJob));
        }

        public override string GenerateNameScript(string search, FSharpList<ObjectType> types, bool caseSensitive)
        {
            return base.GenerateNameScript(search, WithoutJobs(types), caseSensitive);
        }

        public override string GetNameByTextColumns(string searchStr, FSharpList<ObjectType> types, bool caseSensitive)
        {
            return base.GetNameByTextColumns(searchStr, WithoutJobs(types), caseSensitive);
        }
    }
}
