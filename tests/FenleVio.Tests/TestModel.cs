using System;
using System.Data.SQLite;
using System.IO;
using Xunit;
using FenleVio.Common;
using FenleVio.Logic;

// The import keeps process-wide singletons, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenleVio.Tests
{
    /// <summary>
    /// Builds the sample model from its SQL text (schema, then example/sample.sql) into a new folder
    /// and opens it the way the command does.
    /// </summary>
    static class TestModel
    {
        public static string RepoDir
        {
            get
            {
                string sDir = AppDomain.CurrentDomain.BaseDirectory;
                while (!File.Exists(Path.Combine(sDir, "FenleVio.sln")))
                {
                    sDir = Path.GetDirectoryName(sDir.TrimEnd(Path.DirectorySeparatorChar));
                }
                return sDir;
            }
        }

        public static string NewFolder()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "fenlevio-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        /// <summary>Writes the sample model, then any extra SQL, and returns the file's path.</summary>
        public static string BuildSample(params string[] extraSqlArr)
        {
            string sPath = Path.Combine(NewFolder(), "sample.pbim");
            using (var conn = new SQLiteConnection("Data Source=" + sPath))
            {
                conn.Open();
                Exec(conn, File.ReadAllText(Path.Combine(RepoDir, "src", "Data", "pbim-schema.sql")));
                Exec(conn, File.ReadAllText(Path.Combine(RepoDir, "example", "sample.sql")));
                foreach (string sSql in extraSqlArr)
                {
                    Exec(conn, sSql);
                }
            }
            return sPath;
        }

        static void Exec(SQLiteConnection conn, string sSql)
        {
            using (var cmd = new SQLiteCommand(sSql, conn))
            {
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Starts from fresh singletons and opens the model as the command does.</summary>
        public static void Open(string sPath)
        {
            Reset();
            Assert.True(CBIMDataInterface.Instance().SetDataBasePath(true, sPath));
        }

        public static void Reset()
        {
            CBIMDataInterface.Instance().CloseDb();
            CBIMDataInterface.Release();
            CBimErrorMsgOpr.Release();
            CCADHandle2ObjectOpr.Release();
        }
    }
}
