/*
 * Oracle tests that need no server. They check connection strings and generated query text, read a
 * job definition through a CatalogConnection, and compose a table script from hand-made catalog
 * rows. The job test puts a CatalogConnection into finder._connection, registers rows for it with
 * Answer and reads the SQL it received from Queries. Table, imported statically, builds the row
 * sets these tests feed in.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.FSharp.Collections;
using SqlDynamite.Common;
using SqlDynamiteX;
using Xunit;
using static SqlDynamite.Tests.CatalogConnection;

namespace SqlDynamite.Tests
{
    /// <summary>
    /// No Oracle server or client library is here: the search text and scripts run on tables
    /// shaped like the catalog's rows, and connecting fails as the provider does without them.
    /// </summary>
    public class OracleTests
    {
        [Fact]
        public void ConnectionStringsSearchesAndAClientThatIsNotThere()
        {
            var finder = ConfigWindow.CreateMetadataFinder("Oracle");
            // Without integrated security, host and service are joined by a slash as the Data
            // Source, and the user and password are added.
            Assert.Equal("Data Source=db.example/ORCL;Integrated Security=False;User ID=scott;Password=tiger", finder.MakeConnectionString("", "db.example", "ORCL", "scott", "tiger", false, ConnectionType.NET));
            // With integrated security, the empty host leaves the database name alone as the Data
            // Source, and the user and password are dropped.
            Assert.Equal("Data Source=SALES;Integrated Security=True", finder.MakeConnectionString("", "", "SALES", "scott", "tiger", true, ConnectionType.NET));
            // For ODBC the driver name is wrapped in braces, and host and service go into Dbq.
            Assert.Equal("Driver={Oracle 19 ODBC driver};Dbq=db.example/ORCL;Uid=scott;Pwd=tiger", finder.MakeConnectionString("Oracle 19 ODBC driver", "db.example", "ORCL", "scott", "tiger", false, ConnectionType.ODBC));

            // PRIMARY_KEY was requested but adds no condition, so only kinds that have an
            // all_objects type appear. The "1 = 0 or" prefix lets each kind append its own "or"
            // clause, and an empty list matches nothing. With case ignored, the name is wrapped in
            // upper() and the text is bound as :search.
            Assert.Equal("select object_name as name, object_type as type from all_objects where owner = user and (1 = 0 or OBJECT_TYPE = 'TABLE' or OBJECT_TYPE = 'INDEX' or OBJECT_TYPE = 'SEQUENCE') and upper(object_name) like :search order by 2, 1",
                finder.GenerateNameScript("emp", ListModule.OfSeq(new[] { ObjectType.TABLE, ObjectType.PRIMARY_KEY, ObjectType.SEQUENCE }), false));
            // VIEW adds nothing here, so only kinds whose source sits in all_source are listed.
            // The leading null keeps the IN list valid when none of them qualifies. With true, the
            // text is compared without upper().
            Assert.Equal("select distinct name, type from all_source where owner = user and type in (null,'PROCEDURE','PACKAGE') and text like :search order by 2, 1",
                finder.GetNameByTextColumns("Emp", ListModule.OfSeq(new[] { ObjectType.PROCEDURE, ObjectType.VIEW, ObjectType.PACKAGE }), true));
            // The column search also wraps the column name in upper() when case is ignored.
            Assert.Contains(") where upper(column_name) like :search order by 2, 1", finder.GenerateSearchScript("id", false));

            // No Oracle client is present, so connecting throws. The exception type is not
            // checked.
            Assert.ThrowsAny<Exception>(() => finder.EstablishConnection(finder.MakeConnectionString("", "127.0.0.1", "ORCL", "scott", "tiger", false, ConnectionType.NET), ConnectionType.NET, "ORCL"));
        }

        [Fact]
        public void AJobIsTheSchedulerCallThatMakesIt()
        {
            var finder = ConfigWindow.CreateMetadataFinder("Oracle");
            var connection = new CatalogConnection();
            // Setting the connection field directly makes GetDefinition query the
            // CatalogConnection instead of a server.
            finder._connection = connection;
            connection.Answer("all_scheduler_jobs|NIGHTLY", Table(new[] { "script" }, new object[] { "BEGIN\n  DBMS_SCHEDULER.CREATE_JOB(job_name => 'NIGHTLY');\nEND;\n/" }));
            Assert.Equal("BEGIN\n  DBMS_SCHEDULER.CREATE_JOB(job_name => 'NIGHTLY');\nEND;\n/", finder.GetDefinition("NIGHTLY", MetadataFinder.String2ObjectType("JOB")));
            // Exactly one query is sent: it reads all_scheduler_jobs for the current user and
            // binds the job name as :name. Its script column is returned unchanged.
            Assert.EndsWith(" from all_scheduler_jobs where owner = user and job_name = :name", connection.Queries.Single());
        }

        [Fact]
        public void TableScriptFromTheCatalogsRows()
        {
            var finder = ConfigWindow.CreateMetadataFinder("Oracle");
            // Trace through Compose: NUMBER with precision 10 and scale 0 becomes NUMBER(10, 0).
            // NVARCHAR2 takes char_length 50, not data_length 100, and VARCHAR2 takes 8. DATE gets
            // no size. A nullable value of "N" adds NOT NULL.
            var fields = Table(new[] { "column_name", "data_type", "data_length", "char_length", "data_precision", "data_scale", "nullable" },
                new object[] { "ID", "NUMBER", 22, 0, 10, 0, "N" },
                new object[] { "NAME", "NVARCHAR2", 100, 50, DBNull.Value, DBNull.Value, "Y" },
                new object[] { "CODE", "VARCHAR2", 8, 8, DBNull.Value, DBNull.Value, "N" },
                new object[] { "BORN", "DATE", 7, 0, DBNull.Value, DBNull.Value, "Y" });
            // Type P becomes a PRIMARY KEY clause. Type R becomes a FOREIGN KEY with its
            // referenced table, columns and delete rule.
            var keys = Table(new[] { "constraint_type", "constraint_name", "table_name", "columns", "referenced_table_name", "referenced_columns", "delete_rule" },
                new object[] { "P", "EMP_PK", "EMP", "ID", DBNull.Value, DBNull.Value, DBNull.Value },
                new object[] { "R", "EMP_DEPT_FK", "EMP", "DEPT_ID", "DEPT", "ID", "CASCADE" });
            var checks = Table(new[] { "constraint_name", "search_condition" }, new object[] { "EMP_CODE_CK", "code <> 'X'" });
            // Compose writes columns, then keys, then checks. Unlike the MySQL script, this one
            // ends with ");".
            Assert.Equal("CREATE TABLE EMP (\n\tID NUMBER(10, 0) NOT NULL,\n\tNAME NVARCHAR2(50),\n\tCODE VARCHAR2(8) NOT NULL,\n\tBORN DATE,\n\tCONSTRAINT EMP_PK PRIMARY KEY (ID),\n\t" +
                         "CONSTRAINT EMP_DEPT_FK FOREIGN KEY (DEPT_ID) REFERENCES DEPT (ID) ON DELETE CASCADE,\n\tCONSTRAINT EMP_CODE_CK CHECK (code <> 'X')\n);", finder.Compose("EMP", fields, keys, checks));
        }
    }
}
